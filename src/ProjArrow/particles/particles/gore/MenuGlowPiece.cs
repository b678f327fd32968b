/*
 * Particle behaviour for a spinning piece drawn in the front pass. Init randomises its lifetime,
 * spin rate and texture argument, and faces it along its trajectory. Update moves it, spins it and
 * counts its lifetime down until it is removed. Draw derives alpha from the remaining lifetime, so
 * the piece fades out only in its last quarter second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjArrow.particles.particles.gore
{
	/// <summary>
	/// Same motion and fade as MenuPiece; only it is drawn in the FRONT pass.
	/// </summary>
	public class MenuGlowPiece : BaseParticle
	{
	    public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
	    {
        p.loc = loc;
        p.traj = traj;
        p.size = size;
        // The rotation argument is ignored. The piece faces the direction of traj instead.
        p.rotation = Trig.GetAngle(Vector2.Zero, traj);
        // The random value stored in flags is passed as the second argument to the texture draw in
        // Draw.
        p.flags = Rand.GetRandomInt(25, 28);
        p.owner = owner;
        // frame holds the remaining lifetime, between 0.5 and 2, which Update counts down.
        p.frame = Rand.GetRandomFloat(0.5f, 2);
        p.draw = (int)PARTICLE_DRAW.FRONT;
        p.rDir = Rand.GetRandomFloat(-5, 5);

        base.Init(p, loc, traj, size, rotation, flags, owner);

      }

      public override void Update(Particle p)
      {
        float frameTime = Game1.frameTime;
        // While Game1.slow is positive, the step is multiplied by ten.
        if (Game1.slow > 0) frameTime *= 10;

        p.rotation += p.rDir * frameTime;
        p.loc.X += p.traj.X * frameTime;
        p.loc.Y += p.traj.Y * frameTime;
        p.frame -= frameTime;
        if (p.frame <= 0)
        {
          p.exists = false;
        }
        
      }

      public override void Draw(Particle p, float brite)
      {
        // Alpha stays at 1 until frame falls below 0.25. For example, frame 0.1 gives alpha 0.4.
        float a = p.frame * 4;
        if (a > 1) a = 1;
        ProjectTower.texturesheet.Textures.tex[1].Draw(p.loc, p.flags, new Vector2(1, 1) * p.size, p.rotation, 1, 1, 1, a);
        base.Draw(p, brite);
      }
	}
}
