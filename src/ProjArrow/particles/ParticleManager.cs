using System;
using Microsoft.Xna.Framework;
using ProjArrow.character;

namespace ProjArrow.particles
{
    /// <summary>
    /// The fixed particle pool (Game1.pMan).
    /// </summary>
    public class ParticleManager
    {
        public Particle[] particle;

        public ParticleManager()
        {
            particle = new Particle[2048];
            for (int i = 0; i < particle.Length; i++)
                particle[i] = new Particle();
        }

        public int AddParticle(int type, Vector2 loc, Vector2 traj, float size, float rotation)
        {
            return AddParticle(type, loc, traj, size, rotation, 0, -1);
        }

        /// <summary>
        /// Takes a free slot, stamps the type and lets that type's class set it up. Returns the
        /// slot, or -1 when the pool is full.
        /// </summary>
        public int AddParticle(int type, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            for (int i = 0; i < particle.Length; i++)
            {
                if (!particle[i].exists)
                {
                    particle[i].type = type;
                    particle[i].face = 0;
                    PType.catalog[type].Init(particle[i], loc, traj, size, rotation, flags, owner);
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The unit direction of a part's rotation, reversed for face 1 (a part mirrored for a
        /// character facing left, whose rotation is already negated).
        /// </summary>
        public Vector2 GetTrajFromFaceRot(int face, float rotation)
        {
            Vector2 v = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
            return face == (int)PART_FACE.LEFT ? -v : v;
        }

        public void Update()
        {
            for (int i = 0; i < particle.Length; i++)
                if (particle[i].exists)
                    PType.catalog[particle[i].type].Update(particle[i]);
        }

        /// <summary>
        /// Draws the live particles of one pass into the open SpriteBatch.
        /// </summary>
        public void Draw(PARTICLE_DRAW pass)
        {
            for (int i = 0; i < particle.Length; i++)
                if (particle[i].exists && particle[i].draw == (int)pass)
                    PType.catalog[particle[i].type].Draw(particle[i], 1);
        }
    }
}
