/*
 * Turns one hit into a burst of particles. The particle's kind, held in face, picks the particle
 * types, counts and speed ranges. It throws them along the rotation, mirrored by flags, and then
 * removes itself. Each new particle takes the hit's owner.
 */
using System;
using Microsoft.Xna.Framework;
using ProjArrow.monsters.monster;

namespace ProjArrow.particles.particles.hit
{
    /// <summary>
    /// What HitManager.AddArc spawns: flags holds its direction (1 right), face its kind, a
    /// Monster.BLOOD_ code or PType.HIT_SPARKLE_2. On its first update it bursts into that kind's
    /// particles along its rotation.
    /// </summary>
    public class Hit : BaseParticle
    {
        /// <summary>
        /// Face is not touched here, so it keeps the 0 that AddParticle stamped until the caller
        /// writes the kind onto the returned slot.
        /// </summary>
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = flags;
            p.owner = owner;
            p.frame = 0;
            p.draw = (int)PARTICLE_DRAW.FRONT;
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            // Any flags value other than 1 negates the x part, so rotation 0 with flags 0 gives
            // (-1, 0).
            Vector2 dir = new Vector2((float)Math.Cos(p.rotation) * (p.flags == 1 ? 1 : -1), (float)Math.Sin(p.rotation));
            // A kind not listed below sprays nothing, but the particle is still removed.
            switch (p.face)
            {
                case Monster.BLOOD_RED:
                    Spray(p, PType.SPURT, 12, dir, 200, 900);
                    break;
                case Monster.BLOOD_HERO:
                    Spray(p, PType.SPURT, 6, dir, 200, 700);
                    Spray(p, PType.SPARK, 4, dir, 500, 1200);
                    break;
                case Monster.BLOOD_DUST:
                    Spray(p, PType.DUST, 8, dir, 100, 400);
                    break;
                case Monster.BLOOD_DUST_QUIET:
                    Spray(p, PType.DUST, 3, dir, 100, 300);
                    break;
                case Monster.BLOOD_SPARKS:
                case PType.HIT_SPARKLE_2:
                    Spray(p, PType.SPARK, 10, dir, 500, 1500);
                    break;
                case Monster.BLOOD_SWOOSH:
                    Spray(p, PType.WOOSH, 3, dir, 300, 600);
                    break;
            }
            // The particle is cleared after its first update, so a Hit lives one frame whatever
            // its frame value.
            p.exists = false;
        }

        private static void Spray(Particle p, int type, int count, Vector2 dir, float minSpeed, float maxSpeed)
        {
            // Each speed is dir times a random value in the given range, plus up to 100 either way
            // on x and y. Red, for example, gives 200 to 900 along dir. A full pool returns -1,
            // which leaves the burst short.
            for (int i = 0; i < count; i++)
                Game1.pMan.AddParticle(type, p.loc, dir * Rand.GetRandomFloat(minSpeed, maxSpeed) + Rand.GetRandomVec2(-100, 100, -100, 100),
                    Rand.GetRandomFloat(0.5f, 1), 0, 0, p.owner);
        }
    }
}
