/*
 * Confirmation screen reached from the main menu's Quit entry. Yes starts a fade that ends with
 * the program's quit signal being set. No and Cancel both fade back to the main menu.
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
  public class MainQuitYouSure : MenuLevel
  {
    public const int YES = 0;
    public const int NO = 1;

    public MainQuitYouSure()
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
            // GOAL_QUIT makes MenuMgr.Update set Game1.quitSignal once the fade-out finishes.
            MenuMgr.TransLevel(MenuMgr.GOAL_QUIT);
          }
          break;
        case NO:
          {
            MenuMgr.TransLevel(MenuMgr.LEVEL_MAIN);
          }
          break;
      }
    }

    public override void Cancel()
    {
      MenuMgr.TransLevel(MenuMgr.LEVEL_MAIN);
    }
  }
}
