/*
 * Bone dust particle: random cell and spin, falling under light gravity, drawn behind with a bone
 * tint.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.debris
{
    class BoneDust : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            // p.flags is used as the texture cell in Draw, picked randomly here.
            p.flags = Rand.GetRandomInt(1, 5);
            p.owner = owner;
            p.frame = Rand.GetRandomFloat(0.5f, 1.0f);
            p.draw = (int)PARTICLE_DRAW.BACK;
            p.rDir = Rand.GetRandomFloat(-2.0f, 2.0f);
            base.Init(p, loc, traj, size, rotation, flags, owner);
        }

        public override void Update(Particle p)
        {
            // Once frame is below 0.5, a strong upward motion (Y below -50) gets an extra 15 per
            // second of pull on top of the 5 per second.
            if (p.frame < 0.5f && p.traj.Y < -50.0f) p.traj.Y += Game1.frameTime * 15.0f;
            p.traj.Y += Game1.frameTime * 5.0f;
            p.rotation += p.rDir * Game1.frameTime;
            base.Update(p);
        }

        public override void Draw(Particle p, float brite)
        {
            // Size grows by (1 - frame) * 0.1, and alpha is frame * 0.65.
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), p.flags, new Vector2(1.0f, 1.0f)*ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]*(p.size+(1-p.frame)*0.1f), p.rotation, 0.6f, 0.55f, 0.4f, p.frame*0.65f);
            base.Draw(p, brite);
        }
    }
}
