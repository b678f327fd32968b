/*
 * Holds the global game state, each player's join state and the one-second black fade that
 * separates splash, menu and play. A change is requested with TransOut. Update then fades to
 * black, switches gameState on the fully dark update (starting a new game when leaving the menu)
 * and fades back in. Draw paints the overlay from transState and transFrame.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using ProjArrow.character;

namespace ProjArrow.director
{
    public class GameStateMgr
    {
        public const int GAME_STATE_MENU = 0;
        public const int GAME_STATE_PLAYING = 1;
        public const int GAME_STATE_SPLASH = 2;

        public const int PLAYER_STATE_OUT = 0;
        public const int PLAYER_STATE_IN = 1;
        public const int PLAYER_STATE_READY = 2;
        public const int PLAYER_STATE_PLAYING = 3;

        /// <summary>
        /// transState goes from OUT to IN to NONE. transFrame counts seconds within the current
        /// fade and is reset at each step.
        /// </summary>
        public const int TRANS_STATE_IN = 0;
        public const int TRANS_STATE_OUT = 1;
        public const int TRANS_STATE_NONE = 2;
        
        public static int gameState;
        public static int[] playerState;
        public static int transState;
        public static float transFrame;

        public static GamePadState[] gs;

        public static float playFrame;
        public static float readyFrame;
        public static float menuFrame;
        public static bool pause;
        public static float menuGrace;

        public static KeyboardState pks;
        public static float splashFrame = 0;

        public static void Init()
        {
            // The arrays are sized to CharMgr.PLAYER_SLOTS, matching the character slots that
            // GameDirector.NewGame assigns by the same index. Starting in TRANS_STATE_IN on the
            // splash fades the game in from black.
            playerState = new int[CharMgr.PLAYER_SLOTS];
            gs = new GamePadState[CharMgr.PLAYER_SLOTS];
            transState = TRANS_STATE_IN;
            transFrame = 0;
            gameState = GAME_STATE_SPLASH;

        }
        public static void Update()
        {
            // menuGrace only counts down here and may end slightly below 0.
            if (menuGrace > 0)
                menuGrace -= Game1.frameTime;
            switch (transState)
            {
                case TRANS_STATE_IN:
                    transFrame += Game1.frameTime;
                    if (transFrame >= 1.0f)
                    {
                        transFrame = 0;
                        transState = TRANS_STATE_NONE;
                    }
                    break;
                case TRANS_STATE_OUT:
                    transFrame += Game1.frameTime;
                    if (transFrame >= 1.0f)
                    {
                        transState = TRANS_STATE_IN;
                        transFrame = 0;

                        // Runs at full black. Menu goes to play and builds the new game, play
                        // returns to menu, and splash goes to menu.
                        switch (gameState)
                        {
                            case GAME_STATE_MENU:
                                gameState = GAME_STATE_PLAYING;
                                GameStateMgr.NewGame();
                                break;
                            case GAME_STATE_PLAYING:
                                GameStateMgr.SetToMenu();
                                break;
                            case GAME_STATE_SPLASH:
                                gameState = GAME_STATE_MENU;
                                menuFrame = 0;
                                break;
                        }
                    }
                    break;
            }
        }
        public static void SetToMenu()
        {
            gameState = GAME_STATE_MENU;
            menuFrame = 0;
            for (int i = 0; i < playerState.Length; i++)
            {
                // Only PLAYING slots drop back to IN, so those players stay joined and the next
                // GameDirector.NewGame puts them back in play.
                if (GameStateMgr.playerState[i] == GameStateMgr.PLAYER_STATE_PLAYING)
                    GameStateMgr.playerState[i] = GameStateMgr.PLAYER_STATE_IN;
            }
        }
        public static void NewGame()
        {
            GameDirector.NewGame();
        }
        internal static void Draw()
        {
            // Opacity is 1 - transFrame while fading in and transFrame while fading out, e.g. 0.25
            // s into a fade-out gives 0.25. With no transition nothing is drawn.
            float alpha = 0;
            switch (transState)
            {
                case TRANS_STATE_IN:
                    alpha = 1f - transFrame;
                    break;
                case TRANS_STATE_OUT:
                    alpha = transFrame;
                    break;
            }
            if (alpha > 0)
            {
                SpriteTools.BeginAlpha();
                SpriteTools.sprite.Draw(Game1.nullTex, new Rectangle(0, 0,
                    (int)ScrollManager.screenSize.X, (int)ScrollManager.screenSize.Y
                    ), new Color(0,0,0, alpha));
                SpriteTools.End();
            }
        }

        internal static void TransOut()
        {
            // Restarts the fade from 0 even if one is already running.
            transState = TRANS_STATE_OUT;
            transFrame = 0;
        }
    }
}
