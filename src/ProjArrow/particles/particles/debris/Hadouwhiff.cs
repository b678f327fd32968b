/*
 * A streak particle that leaves roughly along its given trajectory at a random speed, then wanders
 * as its heading picks up random turn rates. It is stretched along its motion and faded on the
 * same curve as Hadouball.
 */
using System;
using Microsoft.Xna.Framework;
using ProjectTower;

namespace ProjArrow.particles.particles.debris
{
    class Hadouwhiff : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = Rand.GetRandomInt(5, 9);
            p.owner = owner;
            p.frame = 0.25f;
            p.draw = (int)PARTICLE_DRAW.FRONT;
            p.rDir = 0;

            // size, random from 0 to 1000, is both the speed and the length. traj has magnitude
            // size, and Draw stretches the sprite to size/1000 of its width.
            p.size = Rand.GetRandomFloat(0,1000);

            // The direction is the incoming trajectory's angle ±0.2. Trig.GetAngle measures the
            // opposite vector, so the negated traj moves the whiff along the given trajectory.
            p.rotation = Trig.GetAngle(new Vector2(0, 0), p.traj) + Rand.GetRandomFloat(-.2f, .2f);

            p.traj = new Vector2((float)Math.Cos(p.rotation), (float)Math.Sin(p.rotation)) * -p.size;

            base.Init(p, loc, traj, size, rotation, flags, owner);
        }
        public override void Update(Particle p)
        {
            float lastFrame = p.frame;

            p.rotation += p.rDir * Game1.frameTime;

            base.Update(p);
            // traj is rebuilt from rotation after base.Update, so the speed stays at size and only
            // the heading changes.
            p.traj = new Vector2((float)Math.Cos(p.rotation), (float)Math.Sin(p.rotation)) * -p.size;


            // True whenever frame*30 reaches a new integer, about 30 times per second of frame.
            // Each time, a random -3 to 3 is added to the turn rate.
            if ((int)(p.frame*30) != (int)(lastFrame*30))
            {
                p.rDir += Rand.GetRandomFloat(-3, 3);
            }
        }
        public override void Draw(Particle p, float brite)
        {
            // Draw writes p.rotation from traj, and the next Update carries on from that value.
            p.rotation = Trig.GetAngle(new Vector2(0,0),p.traj);
            float alpha = 1;

            if (p.frame > 0.2f)
                alpha = (0.25f - p.frame)*20;

            if (p.frame < 0.2f)
                alpha = p.frame*5;

            // The same alpha curve as Hadouball, at 40% strength.
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), 0,
                new Vector2(p.size / 1000f, 0.1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                p.rotation, 1, 1, 1, alpha*0.4f
                );
            base.Draw(p, brite);
        }

    }


}
