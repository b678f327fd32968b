/*
 * Falling emitter: Update applies heavy gravity and spin, runs the base update, then spawns a DUST
 * particle near itself whenever frame crosses a 1/30 step.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.debris
{
    /// <summary>
    /// An almost invisible falling emitter that leaves a trail of dirt (PType.DUST).
    /// </summary>
    class DustFarm : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = Rand.GetRandomInt(1, 5);
            p.owner = owner;
            // frame starts between 1 and 2 and also scales the size of each spawned dust.
            p.frame = Rand.GetRandomFloat(1.0f, 2.0f);
            p.draw = (int)PARTICLE_DRAW.BACK;
            p.rDir = Rand.GetRandomFloat(-2.0f, 2.0f);
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            float frame = p.frame;
            p.traj.Y += Game1.frameTime * 2500.0f;
            p.rotation += p.rDir * Game1.frameTime;
            base.Update(p);

            // Spawns when frame * 30, truncated, changes across the base update. For example,
            // going from 1.50 to 1.48 changes 45 to 44, so one dust is spawned. Nothing spawns
            // after the particle is removed.
            if (p.exists && (int)(frame*30.0f) != (int)(p.frame*30.0f))
            {
                // Dust size is a random 0.5 to 1 times size times frame, plus 0.5.
                Game1.pMan.AddParticle(PType.DUST, p.loc + Rand.GetRandomVec2(-30.0f, 30.0f, -30.0f, 30.0f), Rand.GetRandomVec2(-50.0f, 50.0f, -50.0f, 50.0f), Rand.GetRandomFloat(0.5f, 1.0f) * p.size * p.frame + 0.5f, 0, 0, p.owner);
            }
        }

        public override void Draw(Particle p, float brite)
        {
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), p.flags, new Vector2(1.0f, 1.0f)*ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]*0.1f, p.rotation, 0.5f, 0.5f, 0.5f, 0.1f);
            base.Draw(p, brite);
        }
    }
}
