/*
 * Turns one character's raw keyboard and gamepad state into per-frame action flags that other code
 * reads after Update. Each Update clears every flag, reads the keyboard only when the character's
 * keyIdx is 3, then reads the gamepad passed in, so both sources can set the same flag.
 * Press-style flags compare against the previous frame's states kept in pks and pgs, while
 * hold-style flags read only the current state. Pause requests go through PressPause, which writes
 * pause and menu state in director and menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace ProjArrow.character
{
  public class CharKeys
  {
    private const float COUNTER_MAX = 1f;
    private const float COUNTER_WINDOW = .4f;
    private Character c;
    public bool keyLeftRun;
    public bool keyRightRun;
    public bool keyUp;
    public bool keyDown;
    public bool keyTapUp;
    public bool keyTapDown;
    public bool keyHoldX;
    public Vector2 keyMove;
    public bool keyAttack;
    public bool keyJump;
    public bool keyStrong;
    public bool keyBlock;
    public bool keyInv;
    /// <summary>
    /// These hold the previous frame's states for edge detection; pks only advances inside the
    /// keyboard branch, so it changes only for the keyboard-driven character.
    /// </summary>
    private GamePadState pgs = new GamePadState();
    private KeyboardState pks = new KeyboardState();
    /// <summary>
    /// Nothing sets it, so KeyCounter stays false.
    /// </summary>
    private float counterFrame = 0;
    public bool keyGrab;
    public bool keyTest;
    public bool keyDodgeLeft;
    public bool keyDodgeRight;
    public bool keyDodgeUpLeft;
    public bool keyDodgeUpRight;
    public bool keyDodgeUp;

    public CharKeys(Character c)
    {
      this.c = c;
    }

    public void Clear()
    {
      keyLeftRun = false;
      keyRightRun = false;
      keyUp = false;
      keyDown = false;
      // keyMove is zeroed here too, though Update overwrites it from the gamepad stick every
      // frame.
      keyMove.X = keyMove.Y = 0;
      keyTapUp = false;
      keyTapDown = false;
      keyAttack = false;
      keyJump = false;
      keyBlock = false;
      keyStrong = false;
      keyInv = false;
      keyTest = false;
      keyHoldX = false;
      keyGrab = false;

      keyDodgeLeft = false;
      keyDodgeRight = false;
      keyDodgeUpLeft = false;
      keyDodgeUpRight = false;
      keyDodgeUp = false;
    }

    /// <summary>
    /// The threshold is COUNTER_MAX minus COUNTER_WINDOW, 1 - 0.4 = 0.6, so counterFrame must be
    /// above 0.6.
    /// </summary>
    public bool KeyCounter()
    {
      return counterFrame > COUNTER_MAX - COUNTER_WINDOW;
    }

    public void Update(GamePadState gs)
    {
      if (counterFrame > 0) counterFrame -= Game1.frameTime;
      // Clear runs before any read so no flag carries over from last frame; press flags therefore
      // last exactly one Update.
      Clear();
      if (c.keyIdx == 3)
      {
        KeyboardState ks = Keyboard.GetState();
        if (ks.IsKeyDown(Keys.Up)
            && pks.IsKeyUp(Keys.Up))
          keyTapUp = true;

        if (ks.IsKeyDown(Keys.Down)
            && pks.IsKeyUp(Keys.Down))
          keyTapDown = true;

        if (ks.IsKeyDown(Keys.Up))
          keyUp = true;

        if (ks.IsKeyDown(Keys.Down))
          keyDown = true;

        if (ks.IsKeyDown(Keys.Left))
          keyLeftRun = true;

        if (ks.IsKeyDown(Keys.Right))
          keyRightRun = true;

        // Shift turns an arrow that is already held into a dodge, so this check depends on the
        // Left and Right checks above it.
        if (ks.IsKeyDown(Keys.LeftShift) || ks.IsKeyDown(Keys.RightShift) )
        {
          if (keyRightRun) keyDodgeRight = true;
          if (keyLeftRun) keyDodgeLeft = true;
        }

        if (ks.IsKeyDown(Keys.Z)
            && pks.IsKeyUp(Keys.Z))
          keyAttack = true;

        if (ks.IsKeyDown(Keys.X)
            && pks.IsKeyUp(Keys.X))
          keyStrong = true;

        if (ks.IsKeyDown(Keys.Space)
            && pks.IsKeyUp(Keys.Space))
          keyJump = true;

        if (ks.IsKeyDown(Keys.Enter)
            && pks.IsKeyUp(Keys.Enter))
          keyJump = true;

        // Escape grabs in the lobby and otherwise toggles pause.
        if (ks.IsKeyDown(Keys.Escape) && pks.IsKeyUp(Keys.Escape))
        {
          if ( director.GameStateMgr.gameState == director.GameStateMgr.GAME_STATE_MENU)
          {
            keyGrab = true;
          }
           else
           {
             PressPause();
           }
         }

        // Saved after every keyboard check so the next frame compares against this one.
        pks = ks;
      }

      // 0.3 acts as the stick dead zone; a tap fires only on the frame the stick crosses it.
      if (gs.ThumbSticks.Left.Y > 0.3f
          && pgs.ThumbSticks.Left.Y <= 0.3f)
        keyTapUp = true;

      if (gs.ThumbSticks.Left.Y < -0.3f
          && pgs.ThumbSticks.Left.Y >= -0.3f)
        keyTapDown = true;

      if (gs.Buttons.Start == ButtonState.Pressed
          && pgs.Buttons.Start == ButtonState.Released)
      {
        PressPause();
      }

      // Y is negated so pushing the stick up gives a negative keyMove.Y; a stick reading of (0.5,
      // 1) yields (0.5, -1).
      keyMove = gs.ThumbSticks.Left * new Vector2(1, -1);
      if (gs.ThumbSticks.Left.X < -0.3f)
        keyLeftRun = true;

      if (gs.ThumbSticks.Left.X > 0.3f)
        keyRightRun = true;

      if (gs.ThumbSticks.Left.Y < -0.3f)
        keyDown = true;

      if (gs.ThumbSticks.Left.Y > 0.3f)
        keyUp = true;

      if (gs.Buttons.X == ButtonState.Pressed
          && pgs.Buttons.X == ButtonState.Released)
        keyAttack = true;

      if (gs.Buttons.X == ButtonState.Pressed)
        keyHoldX = true;

      if (gs.Buttons.A == ButtonState.Pressed
          && pgs.Buttons.A == ButtonState.Released)
        keyJump = true;

      if (gs.Buttons.B == ButtonState.Pressed
          && pgs.Buttons.B == ButtonState.Released)
        keyGrab = true;

      if (gs.Buttons.RightShoulder == ButtonState.Pressed
          && pgs.Buttons.RightShoulder == ButtonState.Released)
        keyTest = true;

      if (gs.Buttons.Back == ButtonState.Pressed
          && pgs.Buttons.Back == ButtonState.Released)
        keyInv = true;

      // Up on the right stick takes priority: up with X at 0.5 gives keyDodgeUpRight, and a
      // sideways dodge needs Y at or below 0.3.
      if (gs.ThumbSticks.Right.Y > 0.3f)
      {
        if (gs.ThumbSticks.Right.X > 0.3f)
        {
          keyDodgeUpRight = true;
        } else if (gs.ThumbSticks.Right.X < -0.3f)
        {
          keyDodgeUpLeft = true;
        } else
        {
          keyDodgeUp = true;
        }
      } else if (gs.ThumbSticks.Right.X > 0.3f)
      {
        keyDodgeRight = true;
      } else if (gs.ThumbSticks.Right.X < -0.3f)
      {
        keyDodgeLeft = true;
      }
     

      if (gs.Buttons.Y == ButtonState.Pressed)
        if (pgs.Buttons.Y == ButtonState.Released)
        {
          keyStrong = true;
        }

      // Must stay last so every gamepad edge check above compares against the previous frame.
      pgs = gs;
    }

    private void PressPause()
    {
      // Pause only toggles in play for a character bound to an input slot.
      if (director.GameStateMgr.gameState == director.GameStateMgr.GAME_STATE_PLAYING && c.keyIdx > -1)
      {
        director.GameStateMgr.pause = !director.GameStateMgr.pause;
        if (director.GameStateMgr.pause)
        {
          // Hands the pausing character's keyIdx to the menu, and transFrame 0 restarts the menu's
          // entry transition.
          menu.MenuMgr.keyIdx = c.keyIdx;
          menu.MenuMgr.state = menu.MenuMgr.STATE_IN;
          menu.MenuMgr.level = menu.MenuMgr.LEVEL_PAUSE;
          menu.MenuMgr.transFrame = 0;
        }
      }
    }
  }
}
