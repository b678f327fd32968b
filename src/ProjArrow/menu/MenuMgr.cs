/*
 * Runs the pause and main menus as a small state machine. Static state holds the current level, a
 * fade phase and a pending goal. Levels request a change through TransLevel. Update then fades the
 * current level out, and either swaps in the new level and fades it in or, for a goal value, acts
 * on the game. Draw dims the screen and renders the current level at an alpha derived from the
 * same fade counter. Init must run before Draw or Update, because both index menuLevel.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow;
using ProjArrow.particles.particles.gore;
using ProjArrow.draw;
using ProjArrow.character;
using ProjArrow.director;
using ProjArrow.map;

namespace ProjArrow.menu
{
	public class MenuMgr
	{
    /// <summary>
    /// Fade progress, from 0 up past 1. Update resets it at every phase change.
    /// </summary>
    public static float transFrame = 0;
    public static int level;
    /// <summary>
    /// One of the STATE_ constants. Input is read only in STATE_NONE, so nothing is selected during
    /// a fade.
    /// </summary>
    public static int state;
    public const int STATE_NONE = 0;
    public const int STATE_OUT = 1;
    public const int STATE_IN = 2;
    public const int LEVEL_PAUSE = 0;
    public const int LEVEL_QUIT_YOU_SURE = 1;
    public const int LEVEL_MAIN = 2;
    public const int LEVEL_MAIN_QUIT_YOU_SURE = 3;
    public const int LEVEL_HOW_TO_PLAY = 4;
    public const int LEVEL_CREDITS = 5;
    public const int LEVEL_COUNT = 6;
    /// <summary>
    /// Goal values start at 100 so they never collide with level indices. Any goalLevel that is not
    /// one of these three is used directly as a level index.
    /// </summary>
    public const int GOAL_RESUME = 100;
    public const int GOAL_END_GAME = 101;
    public const int GOAL_QUIT = 102;
    public static MenuLevel[] menuLevel;
    public static int goalLevel;
    /// <summary>
    /// Only characters whose keyIdx matches this value drive the menu.
    /// </summary>
    public static int keyIdx; // What keysmgr to listen too?

    /// <summary>
    /// The array is indexed by the LEVEL_ constants, so each constant below LEVEL_COUNT needs a
    /// level assigned here.
    /// </summary>
    public static void Init()
    {
      menuLevel = new MenuLevel[LEVEL_COUNT];
      menuLevel[LEVEL_PAUSE] = new Pause();
      menuLevel[LEVEL_QUIT_YOU_SURE] = new QuitYouSure();
      menuLevel[LEVEL_MAIN] = new Main();
      menuLevel[LEVEL_MAIN_QUIT_YOU_SURE] = new MainQuitYouSure();
      menuLevel[LEVEL_HOW_TO_PLAY] = new HowToPlay();
      menuLevel[LEVEL_CREDITS] = new Credits();
    }

    public static void Draw()
    {
      // Draws a mostly opaque black rectangle over the whole screen behind the menu text.
      SpriteTools.sprite.Draw(Game1.nullTex, new Rectangle(0, 0, (int)ScrollManager.screenSize.X, (int)ScrollManager.screenSize.Y), new Color(0, 0, 0, 0.85f));

      float a = 1;

      // Fading in, alpha rises with transFrame. Fading out, it falls, e.g. transFrame 0.3 gives
      // 0.7. With no fade it stays 1.
      switch (state)
      {
        case STATE_IN:
          {
            a = transFrame;
            break;
          }
        case STATE_OUT:
          {
            a = 1 - transFrame;
            break;
          }
      }

      // Once transFrame passes 1 during a fade-out, alpha drops to zero or below and the level is
      // not drawn.
      if (a > 0) menuLevel[level].Draw(a);
    }

    /// <summary>
    /// Every change goes through a fade-out first. The destination is stored and acted on only when
    /// Update finishes the fade.
    /// </summary>
    public static void TransLevel(int _goalLevel)
    {
      state = STATE_OUT;
      transFrame = 0;
      goalLevel = _goalLevel;
    }

    public static void Update()
    {
      switch (MenuMgr.state)
      {
        #region STATE_NONE
        case STATE_NONE:
          {
            for (int i = 0; i < CharMgr.character.Length; i++)
            {
              Character c = CharMgr.character[i];
              if (c.exists == false) continue;
              if (c.keyIdx != keyIdx) continue;

              //### Update Keys
              c.keys.Update(GamePad.GetState((PlayerIndex)c.keyIdx));

              if (c.keys.keyTapUp)
              {
                // Moving up wraps around: adding item.Length before subtracting 1 keeps the value
                // non-negative. With 4 entries, 0 becomes (0 + 4 - 1) % 4 = 3.
                menuLevel[level].selItem = (menuLevel[level].selItem + menuLevel[level].item.Length - 1) % menuLevel[level].item.Length;
              }

              if (c.keys.keyTapDown)
              {
                menuLevel[level].selItem++;
                // Moving down wraps around: with 4 entries, 3 becomes 4 and then (4 + 4) % 4 = 0.
                menuLevel[level].selItem = (menuLevel[level].selItem + menuLevel[level].item.Length) % menuLevel[level].item.Length;
              }

              // Select usually calls TransLevel, which sets STATE_OUT, so input is ignored from
              // the next Update on until the fades finish.
              if (c.keys.keyJump)
              {
                //### Select
                menuLevel[level].Select();
              }

              if (c.keys.keyGrab)
              {
                //### Cancel
                menuLevel[level].Cancel();
              }
            }
          }
          break;
        #endregion
        #region STATE_OUT
        case STATE_OUT:
          {
            // Each fade phase ends once the summed frameTime passes 0.1, because the step is
            // multiplied by 10.
            transFrame += Game1.frameTime * 10;

            if (transFrame > 1)
            {
              switch (goalLevel)
              {
                //### Quit Game
                case GOAL_QUIT:
                  {
                    // For the three goal cases, state stays STATE_OUT and transFrame keeps rising,
                    // so Draw keeps alpha below zero and draws no level.
                    Game1.quitSignal = true;
                  }
                  break;
                //### Resume Game
                case GOAL_RESUME:
                  {
                    GameStateMgr.pause = false;
                    // Unpauses and sets GameStateMgr.menuGrace to 0.2.
                    GameStateMgr.menuGrace = 0.2f;
                  }
                  break;
                //### Quit Game fo' real
                case GOAL_END_GAME:
                  {
                    //### Set to Main Menu
                    GameStateMgr.transState = GameStateMgr.TRANS_STATE_IN;
                    // Sends the game back to its menu state, starting GameStateMgr's own
                    // transition from frame 0.
                    GameStateMgr.gameState = GameStateMgr.GAME_STATE_MENU;
                    GameStateMgr.transFrame = 0;
                    GameStateMgr.pause = false;
                    GameStateMgr.SetToMenu();
                  }
                  break;
                default:
                  {
                    // A plain level index: switch to that level and start the fade-in.
                    transFrame = 0;
                    state = STATE_IN;
                    level = goalLevel;
                  }
                  break;
              }
            }
          }
          break;
        #endregion
        #region STATE_IN
        case STATE_IN:
          {
            transFrame += Game1.frameTime * 10;

            // When the fade-in completes, the level becomes interactive again.
            if (transFrame > 1)
            {
              transFrame = 0;
              state = STATE_NONE;
            }
          }
          break;
        #endregion
      }
      
    }
	}
}
