/*
 * Confirmation screen reached from the pause menu's Quit entry. Yes fades out and then ends the
 * current game, returning to the game's menu state. No and Cancel fade back to the pause level.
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

namespace ProjArrow.menu
{
  public class QuitYouSure : MenuLevel
  {
    public const int YES = 0;
    public const int NO = 1;

    public QuitYouSure()
    {
      title = new StringBuilder("Quit");

      item = new StringBuilder[2]
      {
        new StringBuilder("Yes quite"),
        new StringBuilder("No not quite"),
      };
    }

    public override void Select()
    {
      switch (selItem)
      {
        case YES:
          {
            // GOAL_END_GAME does not exit the program. When the fade-out ends, MenuMgr.Update
            // switches GameStateMgr to its menu state and calls SetToMenu.
            MenuMgr.TransLevel(MenuMgr.GOAL_END_GAME);
          }
          break;
        case NO:
          {
            MenuMgr.TransLevel(MenuMgr.LEVEL_PAUSE);
          }
          break;
      }
    }

    public override void Cancel()
    {
      // Cancel matches No, returning to the pause menu.
      MenuMgr.TransLevel(MenuMgr.LEVEL_PAUSE);
    }
  }
}
