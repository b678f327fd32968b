/*
 * A gore piece that flies under gravity, bounces off map collision and fades out before it is
 * removed. Init sets its start state with a random sprite frame, spin rate and lifetime. Update
 * moves it one axis at a time and counts the lifetime down. Draw turns the time left into alpha.
 */
using Microsoft.Xna.Framework;
using ProjArrow;
using ProjArrow.map;
using ProjArrow.monsters;

namespace ProjArrow.particles.particles.gore
{
    public class Piece : BaseParticle
    {
        public override void Init(Particle p, 
                                Vector2 loc, 
                                Vector2 traj, 
                                float size, 
                                float rotation, 
                                int flags, 
                                int owner)
        {
            // Set all the opening values here
                p.loc = loc;
                p.traj = traj;
                p.size = size;
                p.rotation = Trig.GetAngle(new Vector2(), traj);
                // The flags, the type of the monster that shattered, pick the sprite frame range.
                // Other flag values leave p.flags as it was.
                switch(flags)
                {
                    case MonsterCatalog.GUARD: p.flags = Rand.GetRandomInt(25, 29); break;
                    case MonsterCatalog.GUARD_2: p.flags = Rand.GetRandomInt(33, 37); break;
                    case MonsterCatalog.GUARD_3: p.flags = Rand.GetRandomInt(29, 33); break;
                    case MonsterCatalog.GUARD_4: p.flags = Rand.GetRandomInt(42, 46); break;
                }
                p.owner = owner;
                p.frame = Rand.GetRandomFloat(0.5f, 1.0f); // Lifetime in seconds
                p.draw = (int)PARTICLE_DRAW.BACK; // Normal blending with alpha
                // Spin rate; Update adds rDir times frameTime to rotation each frame.
                p.rDir = Rand.GetRandomFloat(-20, 20);

            base.Init(p, loc, traj, size, rotation, flags, owner);
        } // end Init...

        public override void Update(Particle p)
        {
            Vector2 ov = p.loc;

            // Gravity of 3200 per second squared goes into the velocity before the position moves.
            p.traj.Y += Game1.frameTime * 3200;
            p.rotation += p.rDir * Game1.frameTime;

            // X and Y move and test separately, so hitting a wall undoes only that axis and the
            // piece can still slide along the other.
            p.loc.X += p.traj.X * Game1.frameTime;
            if (MapMgr.map[MapMgr.curMap].TestCol(new Vector3(p.loc.X, p.loc.Y, 0)))
            {
                p.loc.X = ov.X;
                // A bounce reverses the axis and keeps 80% of its speed, so 100 becomes -80.
                p.traj.X *= -0.8f;
            }

            p.loc.Y += p.traj.Y * Game1.frameTime;
            // This test uses the X already settled above.
            if (MapMgr.map[MapMgr.curMap].TestCol(new Vector3(p.loc.X, p.loc.Y, 0)))
            {

                p.loc.Y = ov.Y;
                p.traj.Y *= -0.8f;
            }

            p.frame -= Game1.frameTime;
            if (p.frame <= 0)
                p.exists = false;
        } // end Update()

        public override void Draw(Particle p, float brite)
        {
            // Alpha stays at 1 until the last 0.25 seconds, so frame 0.1 gives 0.4.
            float f = p.frame * 4.0f;
            if (f > 1) 
                f = 1;

            // p.flags is the sprite index chosen in Init.
            ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc, 0),
                                        p.flags, 
                                        new Vector2(1,1) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * p.size,
                                        p.rotation, 
                                        1.0f,
                                        1.0f,
                                        1.0f,
                                        f); // Alpha

            base.Draw(p, brite);
        }
    } // end class
} // end namespace
