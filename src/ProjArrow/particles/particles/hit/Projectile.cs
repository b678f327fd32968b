using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.hit
{
    /// <summary>
    /// An attack's hit test, fired by an attack trigger (CharTrigs): flags is the trigger, one of
    /// the PROJ_ kinds, traj the blade's reach. It waits a moment at the blade, testing
    /// HitManager.CheckHit each frame, and is spent when it hits.
    /// </summary>
    public class Projectile : BaseParticle
    {
        public const int PROJ_CHERRY_CLAW_UP = 0;
        public const int PROJ_CHERRY_CLAW_DOWN = 1;
        public const int PROJ_SWIRL_UP = 2;
        public const int PROJ_SWIRL_DOWN = 3;
        public const int PROJ_POMEGRANATE = 4;
        public const int PROJ_BLUEBERRY = 5;
        public const int PROJ_PINEAPPLE_SWORD_UP = 15;

        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = flags;
            p.owner = owner;
            // 1 when the blade reaches right, as HitManager.AddArc has it.
            p.face = traj.X > 0 ? 1 : 0;
            p.frame = 0.1f;
            p.draw = (int)PARTICLE_DRAW.FRONT;
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            if (HitManager.CheckHit(p))
            {
                p.exists = false;
                return;
            }
            p.frame -= Game1.frameTime;
            if (p.frame <= 0)
                p.exists = false;
        }
    }
}
