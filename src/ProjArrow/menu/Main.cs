/*
 * Defines the top-level menu with four entries. Each entry's index matches one of the constants
 * below, and Select turns the highlighted index into a MenuMgr.TransLevel call. Select and Cancel
 * only start a fade-out; MenuMgr.Update applies the destination once the fade ends.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow;
using ProjArrow.particles.particles.gore;
using ProjArrow.draw;
using ProjArrow.character;
using ProjArrow.map;
using ProjArrow.director;

namespace ProjArrow.menu
{
	public class Main : MenuLevel
	{
    public const int RETURN = 0;
    public const int HOW_TO_PLAY = 1;
    public const int CREDITS = 2;
    public const int QUIT = 3;

    public Main()
    {
      title = new StringBuilder("Main Menu");

      item = new StringBuilder[4]
      {
        new StringBuilder("Return"),
        new StringBuilder("How To Play"),
        new StringBuilder("Credits"),
        new StringBuilder("Quit"),
      };
    }

    public override void Select()
    {
      switch (selItem)
      {
        case RETURN:
          {
            // GOAL_RESUME is a goal, not a level index: when the fade-out ends, MenuMgr.Update
            // unpauses the game instead of showing another level.
            MenuMgr.TransLevel(MenuMgr.GOAL_RESUME);
          }
          break;
        case HOW_TO_PLAY:
          {
            MenuMgr.TransLevel(MenuMgr.LEVEL_HOW_TO_PLAY);
          }
          break;
        case CREDITS:
          {
            MenuMgr.TransLevel(MenuMgr.LEVEL_CREDITS);
          }
          break;
        case QUIT:
          {
            // Quit goes to a confirmation level first. Only its Yes entry sends GOAL_QUIT.
            MenuMgr.TransLevel(MenuMgr.LEVEL_MAIN_QUIT_YOU_SURE);
          }
          break;
      }
    }

    /// <summary>
    /// Cancel behaves like the Return entry, fading out and then resuming play.
    /// </summary>
    public override void Cancel()
    {
      MenuMgr.TransLevel(MenuMgr.GOAL_RESUME);
    }
	}
}
