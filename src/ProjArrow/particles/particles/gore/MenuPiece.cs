/*
 * Particle behaviour for a spinning menu piece drawn in the back pass. Init gives each piece a
 * random lifetime, spin rate and texture argument, and aims its rotation along the trajectory.
 * Update advances position and rotation each frame and removes the piece when its lifetime runs
 * out. Draw turns the remaining lifetime into alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjArrow.particles.particles.gore
{
	/// <summary>
	/// Short-lived spinning piece that drifts along its trajectory and fades out; the BACK pass
	/// separates it from MenuGlowPiece, which is otherwise identical.
	/// </summary>
	public class MenuPiece : BaseParticle
	{
	    public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
	    {
        p.loc = loc;
        p.traj = traj;
        p.size = size;
        // Rotation is computed from traj, so the rotation parameter has no effect here.
        p.rotation = Trig.GetAngle(Vector2.Zero, traj);
        p.flags = Rand.GetRandomInt(25, 28);
        p.owner = owner;
        // Lifetime is random between 0.5 and 2 and is counted down by Update.
        p.frame = Rand.GetRandomFloat(0.5f, 2);
        p.draw = (int)PARTICLE_DRAW.BACK;
        p.rDir = Rand.GetRandomFloat(-5, 5);

        base.Init(p, loc, traj, size, rotation, flags, owner);

      }

      public override void Update(Particle p)
      {
        float frameTime = Game1.frameTime;
        // While Game1.slow is positive, the frame step is multiplied by ten.
        if (Game1.slow > 0) frameTime *= 10;

        p.rotation += p.rDir * frameTime;
        p.loc.X += p.traj.X * frameTime;
        p.loc.Y += p.traj.Y * frameTime;
        p.frame -= frameTime;
        if (p.frame <= 0)
        {
          // Setting exists to false marks the particle as finished.
          p.exists = false;
        }
        
      }

      public override void Draw(Particle p, float brite)
      {
        // Alpha is four times the remaining lifetime, capped at 1, so fading starts at 0.25. For
        // example, frame 0.2 gives alpha 0.8.
        float a = p.frame * 4;
        if (a > 1) a = 1;
        ProjectTower.texturesheet.Textures.tex[1].Draw(p.loc, p.flags, new Vector2(1, 1) * p.size, p.rotation, 1, 1, 1, a);
        base.Draw(p, brite);
      }
	}
}
