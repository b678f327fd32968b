/*
 * Defines the credits screen: a title, a single Back entry and eight description rows, all set in
 * the constructor. Because desc is set, MenuLevel.Draw lays out the rows and then only item[0].
 * Both selecting Back and cancelling ask MenuMgr to fade back to the main menu level.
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
  public class Credits : MenuLevel
  {
    public const int BACK = 0;

    public Credits()
    {
      title = new StringBuilder("Credits");

      item = new StringBuilder[1]
      {
        new StringBuilder("Back"),
      };

      // Empty rows act as spacers. Each row is 36 pixels below the last, so with eight rows the
      // Back entry lands at y = 200 + (8 + 1) * 36 = 524.
      desc = new StringBuilder[8]
      {
        new StringBuilder("*Dana Korvell*"),
        new StringBuilder("Art, design, voices"),
        new StringBuilder(""),
        new StringBuilder("*Robin Korvell*"),
        new StringBuilder("Codes, music"),
        new StringBuilder(""),
        new StringBuilder("*Pat Orlen*"),
        new StringBuilder("Edges"),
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

    /// <summary>
    /// Cancel reaches the same destination as Back, so there is no other way off this screen.
    /// </summary>
    public override void Cancel()
    {
      MenuMgr.TransLevel(MenuMgr.LEVEL_MAIN);
    }
  }
}
