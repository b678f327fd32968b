/*
 * Maps the AI_ constants to shared AI instances; Init fills catalog in that same index order.
 */
using ProjArrow.character.ai.ai;

namespace ProjArrow.character.ai
{
  public class AICatalog
  {
    public const int AI_GUARD = 0;
    public const int AI_BRUISER = 1;
    public const int AI_MONK = 2;

    public static AIBase[] catalog;

    public static void Init()
    {
      catalog = new AIBase[]{new Guard(),new Bruiser(),new Monk()};
    }
  }
}
