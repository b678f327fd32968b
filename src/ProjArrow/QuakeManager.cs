/*
 * Holds one shared shake strength that drops by frame time each update; SetQuake only ever raises
 * it, and GetQuakeVec turns it into a random offset scaled by 50.
 */
using Microsoft.Xna.Framework;
using ProjArrow;
using ProjArrow.particles;
using ProjArrow.character;
using Microsoft.Xna.Framework.Audio;

namespace ProjArrow
{
  public class QuakeManager
  {
    public static float quake;

    public static void UpdateQuake()
    {
      if (quake > 0) quake = quake - Game1.frameTime;
    }

    public static void SetQuake(float v)
    {
      if (v > quake) quake = v;
    }

    public static Vector2 GetQuakeVec()
    {
      if (quake > 0)
      {
        return Rand.GetRandomVec2(-1, 1, -1, 1) * quake * 50;
      }
      return default(Vector2);
    }
  }
}
