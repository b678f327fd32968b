using Microsoft.Xna.Framework;

namespace ProjArrow.particles
{
    /// <summary>
    /// One slot of the particle pool. The class of its type (PType.catalog) sets, moves and draws
    /// it; frame is usually the seconds it has left, draw its pass (PARTICLE_DRAW).
    /// </summary>
    public class Particle
    {
        public bool exists;
        public Vector2 loc;
        public Vector2 traj;
        public float size;
        public float rotation;
        public float frame;
        public float rDir;
        public int flags;
        public int owner;
        public int draw;
        public int face;
        public int type;
    }
}
