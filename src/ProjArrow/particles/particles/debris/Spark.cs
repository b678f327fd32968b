/*
 * Bouncing spark: Update moves X and Y separately against CharCols collisions, reverses and damps
 * velocity on a hit, and kills the particle when frame reaches 0. Draw stretches a two-layer
 * streak along the velocity and flickers it out near the end.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.debris
{
    class Spark : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = 0;
            p.owner = owner;
            p.frame = Rand.GetRandomFloat(0.3f, 0.7f);
            p.draw = (int)PARTICLE_DRAW.FRONT;
            p.rDir = Rand.GetRandomFloat(-9.0f, 9.0f);
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            // Update does not call base.Update. Movement, gravity and the lifetime countdown all
            // happen here.
            Vector2 oldLoc = p.loc;
            p.loc.X += p.traj.X * Game1.frameTime;

            if(ProjArrow.character.CharCols.TestCol(p.loc, true, false, false))
            {
                // Reverting X and reversing it at 0.9 strength bounces the spark off walls.
                // Testing X before Y lets a spark slide along one axis.
                p.loc.X = oldLoc.X;
                p.traj.X *= -0.9f;
            }

            p.traj.Y += Game1.frameTime * 2500.0f;
            p.loc.Y += p.traj.Y * Game1.frameTime;
            // The second flag is true only while moving down.
            if(ProjArrow.character.CharCols.TestCol(p.loc, true, p.traj.Y > 0.0f, false))
            {
                p.loc.Y = oldLoc.Y;
                p.traj.Y *= -0.9f;
            }

            p.frame -= Game1.frameTime;
            if (p.frame <= 0.0f)
                p.exists = false;
        }

        public override void Draw(Particle p, float brite)
        {
            p.rotation = Trig.GetAngle(new Vector2(), p.traj);
            // Streak length is speed times 0.0005. For example, a speed of 1000 gives 0.5.
            float dist = Trig.GetDist(new Vector2(), p.traj) * 0.0005f;
            // Below frame 0.5, the draw is skipped whenever Rand.CoinToss returns true. Its
            // argument rises from 0 at frame 0.5 to 1 at frame 0.
            if (p.frame < 0.5f && Rand.CoinToss((0.5f - p.frame) * 2.0f)) return;
            // A wide blue-tinted layer is drawn first, then a thin white core at the same place.
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), p.flags, new Vector2(dist, 0.2f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR], p.rotation, 0.1f, 0.1f, 1.0f, p.frame*6.0f);
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), p.flags, new Vector2(dist, 0.02f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR], p.rotation, 1.0f, 1.0f, 1.0f, p.frame*6.0f);
            base.Draw(p, brite);
        }
    }
}
