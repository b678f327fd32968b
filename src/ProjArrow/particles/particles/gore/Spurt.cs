/*
 * Gore spurt particle: Init aims it along its trajectory and stores a random sprite cell in flags,
 * Update adds gravity, and Draw fades it using frame as alpha.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.particles.particles.gore
{
  public class Spurt: BaseParticle
  {
    public override void Init(Particle p,Vector2 loc, Vector2 traj,float size,float rotation, int flags, int owner)
    {
      p.loc = loc;
      p.traj = traj;
      p.size = size;
      p.rotation = Trig.GetAngle(Vector2.Zero, traj);
      p.flags = Rand.GetRandomInt(9, 16);
      p.owner = owner;
      p.frame = Rand.GetRandomFloat(0.5f, 1.0f);
      p.draw = (int)PARTICLE_DRAW.FRONT;
      p.rDir = Rand.GetRandomFloat(-2, 2);
      base.Init(p, loc, traj, size, rotation, flags, owner);
    }

    public override void Update(Particle p)
    {
      // While frame is below 0.5, fast upward motion (Y below -50) gets 1500 per second of extra
      // downward pull on top of normal gravity.
      if (p.frame<0.5f)
      {
        if (p.traj.Y<-50)
          p.traj.Y += Game1.frameTime * 1500;
      }
      p.traj.Y += Game1.frameTime * 500;
      p.rotation += p.rDir * Game1.frameTime;
      base.Update(p);
    }

    public override void Draw(Particle p,float brite)
    {
      ProjectTower.texturesheet.Textures.tex[1].Draw(ScrollManager.GetScreenLoc(p.loc,0), p.flags, new Vector2(0.55f, 0.55f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * (p.size + (1-p.frame)*0.1f), p.rotation, 1, .8f, .8f, p.frame*0.5f);
      base.Draw(p,brite);
    }
  }
}
