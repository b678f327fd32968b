/*
 * Defines the how-to-play screen: a title, one Back entry and six description rows of
 * instructions. Because desc is set, MenuLevel.Draw shows the rows and then the Back entry beneath
 * them. Selecting Back or cancelling starts a MenuMgr fade back to the main menu level.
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
  public class HowToPlay : MenuLevel
  {
    public const int BACK = 0;

    public HowToPlay()
    {
      title = new StringBuilder("How Do Play");

      item = new StringBuilder[1]
      {
        new StringBuilder("Back"),
      };

      // With six rows, Back is drawn at y = 200 + (6 + 1) * 36 = 452, one blank row below the
      // text.
      desc = new StringBuilder[6]
      {
        new StringBuilder("Using Xbox 360 controller!!!"),
        new StringBuilder("Press X and Y and A for"),
        new StringBuilder("attacking and jumping."),
        new StringBuilder("IMPORTANT: Use right"),
        new StringBuilder("analog stick for doge,"),
        new StringBuilder("just like in The Dishwasher jeez."),
      };
    }

    public override void Select()
    {
      switch (selItem)
      {
        case BACK:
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
