/*
 * Particle type for a short streak: Init ignores the size, rotation and flags passed in, uses
 * random ones, and points the sprite along traj, while Draw stretches it with horizontal speed.
 */
using Microsoft.Xna.Framework;
using ProjectTower.texturesheet;
using ProjArrow;
using ProjArrow.particles;


namespace ProjArrow.particles.particles.hit
{
  class Woosh : BaseParticle
  {
    public override void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
    {
      
      p.loc = loc;
      p.traj = traj;
      p.size = Rand.GetRandomFloat(1f, 2.0f);
      p.flags = Rand.GetRandomInt(1, 5);
      p.owner = owner;
      p.frame = Rand.GetRandomFloat(0.01f, 0.2f);
      p.draw = (int)PARTICLE_DRAW.FRONT;
      p.rotation = Trig.GetAngle(new Vector2(), p.traj);

      base.Init(p, loc, traj, size, rotation, flags, owner);
    }

    public override void Update(Particle p)
    {

      base.Update(p);

    }

    public override void Draw(Particle p, float brite)
    {

      // Opacity is half of frame, capped at 1.
      float at = p.frame * .5f;
      if (at > 1) at = 1;

      float srcX = .1f;
      float srcY = .1f;

      // Each unit of the absolute traj.X beyond 100 adds 0.01 to the width scale: a traj.X of -300
      // gives srcX 0.1 + 2 = 2.1.
      if (p.traj.X > 100 || p.traj.X < -100)
      {
        float v = p.traj.X > 0 ? p.traj.X - 100 : -p.traj.X - 100;
        v *= .01f;

        srcX += v;
      }


      Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc), p.flags, new Vector2(srcX, srcY) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * p.size, p.rotation, 1f, 1f, 1f, at);
    }
  }
}
