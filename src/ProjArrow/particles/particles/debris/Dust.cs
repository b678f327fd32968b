/*
 * Dust debris that tumbles and falls. Init sets a random cell index, a life of 0.5 to 1 second and
 * a spin rate, and puts it on the back draw pass. Update adds gravity and a leftward drift before
 * the base step moves it and expires it. Draw fades it out and grows it slightly as its life runs
 * down.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.debris
{
    class Dust : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;

            // flags is reused here as the texture cell index that Draw passes on, so the caller's
            // flags value is replaced.
            p.flags = Rand.GetRandomInt(1, 5);
            p.owner = owner;

            p.frame = Rand.GetRandomFloat(0.5f, 1f);
 
            p.draw = (int)PARTICLE_DRAW.BACK;

            p.rDir = Rand.GetRandomFloat(-2f, 2f);
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            // In the last half second, dust still rising faster than 50 gets 1500 extra downward
            // acceleration, so it stops climbing sooner.
            if (p.frame<0.5f)
            {
                if (p.traj.Y<-50)
                {
                    p.traj.Y += Game1.frameTime * 1500f;
                }
            }
            p.traj.Y += Game1.frameTime * 500f;
            p.traj.X -= Game1.frameTime * 100f;

            p.rotation += p.rDir * Game1.frameTime;
            base.Update(p);
        }

        public override void Draw(Particle p, float brite)
        {
            // Alpha is 0.75 times the remaining life, for example 0.75 at 1 second and 0.3 at 0.4
            // seconds. The size term adds 0.05 at frame 0.5.
            float alpha = p.frame * 0.75f;
            if (alpha > 1)
                alpha = 1;
            
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc,0), p.flags, new Vector2(1, 1) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * (p.size+(1f-p.frame)*0.1f), p.rotation, 0.5f, 0.5f, 0.5f, alpha);
        }
    }




}
