/*
 * A gore chunk whose texture cell is chosen by monster type. It falls under gravity, spins,
 * bounces off map collision and fades out at the end of a random life.
 */
using Microsoft.Xna.Framework;
using ProjArrow.monsters;

namespace ProjArrow.particles.particles.gore
{
    public class GlowPiece : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = Trig.GetAngle(new Vector2(0, 0), traj);
            // The cases are the monster types GameDirector spawns, and each
            // picks from its own range of texture cells. Any other value leaves p.flags as it was.
            switch (flags)
            {
                case MonsterCatalog.GUARD:
                    p.flags = Rand.GetRandomInt(25, 29);
                    break;
                case MonsterCatalog.GUARD_2:
                    p.flags = Rand.GetRandomInt(33, 37);
                    break;
                case MonsterCatalog.GUARD_3:
                    p.flags = Rand.GetRandomInt(29, 33);
                    break;
                case MonsterCatalog.GUARD_4:
                    p.flags = Rand.GetRandomInt(42, 46);
                    break;
            }
            p.owner = owner;
            // Gives a life of 0.5 to 1 s and a spin rate of up to ±20 per second.
            p.frame = Rand.GetRandomFloat(0.5f, 1f);
            p.draw = (int)PARTICLE_DRAW.FRONT;
            p.rDir = Rand.GetRandomFloat(-20, 20);

            base.Init(p, loc, traj, size, rotation, flags, owner);
        }
        public override void Update(Particle p)
        {
            Vector2 lastLoc = p.loc;
            // Gravity adds 3200 per second to the downward speed on each update.
            p.traj.Y += Game1.frameTime*3200;
            p.rotation += p.rDir * Game1.frameTime;
            // X and Y are moved and tested separately. A hit reverses only the blocked axis and
            // scales it to -0.8 of its speed, while the piece keeps moving on the other axis. The
            // Y test uses the already settled X.
            p.loc.X += p.traj.X * Game1.frameTime;
            if (ProjArrow.map.MapMgr.map[ProjArrow.map.MapMgr.curMap].TestCol(new Vector3(p.loc.X, p.loc.Y,0)))
            {
                p.loc.X = lastLoc.X;
                p.traj.X *= -0.8f;
            }
            p.loc.Y += p.traj.Y * Game1.frameTime;
            if (ProjArrow.map.MapMgr.map[ProjArrow.map.MapMgr.curMap].TestCol(new Vector3(p.loc.X, p.loc.Y,0)))
            {
                p.loc.Y = lastLoc.Y;
                p.traj.Y *= -0.8f;
            }
            // There is no base.Update call. This method does its own movement, countdown and
            // removal once frame reaches 0.
            p.frame -= Game1.frameTime;

            if (p.frame <= 0)
            {
                p.exists = false;
            }
        }
        public override void Draw(Particle p, float brite)
        {
            // Full opacity until the last 0.25 s, then a linear fade (frame 0.125 gives 0.5). It
            // is passed in the argument slot the other particles use for alpha.
            float scaleadj = p.frame*4;
            if (scaleadj > 1)
                scaleadj = 1;
            // p.flags, set from the monster type in Init, is used as the texture cell index.
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), p.flags,
                new Vector2(1f, 1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * p.size,

                p.rotation, 1, 1, 1, scaleadj
                );
            base.Draw(p, brite);
        }

    }

}
