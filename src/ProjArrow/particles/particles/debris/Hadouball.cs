/*
 * A short-lived spinning flash particle that fades in, drops to a quarter of its speed partway
 * through, and fades out. It is drawn as two copies of texture cell 0 at scales 0.2 and 1.
 */
using Microsoft.Xna.Framework;
using ProjectTower;


namespace ProjArrow.particles.particles.debris
{
    class Hadouball : BaseParticle
    {
        public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.loc = loc;
            p.traj = traj;
            p.size = size;
            p.rotation = rotation;
            p.flags = Rand.GetRandomInt(5, 9);
            p.owner = owner;
            // Gives the particle a life of 0.25 in frame and a random spin rate of up to ±9 per
            // second.
            p.frame = 0.25f;
            p.draw = (int)PARTICLE_DRAW.FRONT;
            p.rDir = Rand.GetRandomFloat(-9, 9);

            base.Init(p, loc, traj, size, rotation, flags, owner);
        }
        public override void Update(Particle p)
        {
            float lastFrame = p.frame;


            p.rotation += p.rDir * Game1.frameTime;

            base.Update(p);

            // Detects the single update on which base.Update takes frame from above 0.15 to 0.15
            // or below, and cuts traj to 25% on that update.
            if (lastFrame > 0.15f && p.frame <= 0.15f)
            {
                p.traj *= 0.25f;
            }

        }
        public override void Draw(Particle p, float brite)
        {
            // Alpha rises from 0 at frame 0.25 to 1 at 0.2 (0.225 gives 0.5). It then falls as
            // frame*5 (0.1 gives 0.5). At exactly 0.2 it stays at 1.
            float alpha = 1;

            if (p.frame > 0.2f)
                alpha = (0.25f - p.frame)*20;

            if (p.frame < 0.2f)
                alpha = p.frame*5;

            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc,0), 0,
                new Vector2(1f, 1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * 0.2f,
                p.rotation,1,1,1,alpha
                );
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0), 0,
                            new Vector2(1f, 1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * 1f,
                            p.rotation, 1, 1, 1, alpha
                            );
            base.Draw(p, brite);
        }

    }


}
