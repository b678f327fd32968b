/*
 * Defines the pause screen with Resume and Quit entries. Resume fades out and then unpauses
 * through MenuMgr. Quit fades to a confirmation level. Cancel bypasses the fade entirely.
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
	public class Pause : MenuLevel
	{
    public const int RESUME = 0;
    public const int QUIT = 1;

    public Pause()
    {
      title = new StringBuilder("Paused");

      item = new StringBuilder[2]
      {
        new StringBuilder("Resume"),
        new StringBuilder("Quit"),
      };
    }

    public override void Select()
    {
      switch (selItem)
      {
        case RESUME:
          {
            // Goes through MenuMgr's fade, which also sets GameStateMgr.menuGrace when it
            // finishes.
            MenuMgr.TransLevel(MenuMgr.GOAL_RESUME);
          }
          break;
        case QUIT:
          {
            MenuMgr.TransLevel(MenuMgr.LEVEL_QUIT_YOU_SURE);
          }
          break;
      }
    }

    public override void Cancel()
    {
      // Unpauses immediately, with no fade and without the menuGrace value that the Resume path
      // sets.
      GameStateMgr.pause = false;
    }

 	}
}
