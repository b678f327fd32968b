/*
 * Runs the game loop. LoadContent builds the static managers in a fixed order. Update turns
 * elapsed time into frameTime, slowed while slow is above 0, and steps the screen that
 * GameStateMgr.gameState names. Draw renders play into an offscreen target, hands it to FXDraw,
 * then draws the screen's text and any menu on top. Splash and lobby both end by calling
 * GameStateMgr.TransOut once no transition is running. While paused, MenuMgr takes the input
 * instead of the lobby or play, and music, sound and GameStateMgr are stepped after the screen on
 * every frame.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow.character;
using ProjArrow.character.ai;
using ProjArrow.character.def;
using ProjArrow.director;
using ProjArrow.draw;
using ProjArrow.loot;
using ProjArrow.map;
using ProjArrow.map.mapGen;
using ProjArrow.menu;
using ProjArrow.monsters;
using ProjArrow.particles;
using ProjectTower.audio;
using ProjectTower.director;
using ProjectTower.hud;
using ProjectTower.player;
using ProjectTower.texturesheet;

namespace ProjArrow
{
    /// <summary>
    /// The game: creates the parts, steps them each frame by the screen GameStateMgr is on
    /// (splash, lobby, play; the menus while paused) and draws them.
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Seconds of game time this frame.
        /// </summary>
        public static float frameTime;

        /// <summary>
        /// Slow motion: while above 0 game time runs at a tenth, and it runs down in real time.
        /// </summary>
        public static float slow;

        /// <summary>
        /// A 1x1 white texture, so drawing it with a colour and a size gives a flat rectangle of
        /// that colour.
        /// </summary>
        public static Texture2D nullTex;
        /// <summary>
        /// Stepped and drawn only in the playing state.
        /// </summary>
        public static ParticleManager pMan;
        /// <summary>
        /// When this is true after a step, Update exits the game.
        /// </summary>
        public static bool quitSignal;

        /// <summary>
        /// Counted in frameTime, so slow motion stretches the splash.
        /// </summary>
        private const float SPLASH_TIME = 2;

        GraphicsDeviceManager graphics;
        /// <summary>
        /// Matches the screen size; it receives the play scene each frame.
        /// </summary>
        RenderTarget2D sceneTarget;
        Effect tintEffect;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // The back buffer takes ScrollManager.screenSize, the size whose centre ScrollManager
            // puts scroll at.
            graphics.PreferredBackBufferWidth = (int)ScrollManager.screenSize.X;
            graphics.PreferredBackBufferHeight = (int)ScrollManager.screenSize.Y;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            SpriteTools.sprite = new SpriteBatch(GraphicsDevice);
            nullTex = new Texture2D(GraphicsDevice, 1, 1);
            nullTex.SetData(new[] { Color.White });
            sceneTarget = new RenderTarget2D(GraphicsDevice, (int)ScrollManager.screenSize.X, (int)ScrollManager.screenSize.Y);

            Textures.Init(Content);
            Text.Init(Content);
            FXDraw.Init(Content);
            tintEffect = Content.Load<Effect>("fx/tint");
            Sound.Init();
            Music.Init();

            // This must come before CharDefMgr.Init, which loads one def for each catalog
            // monster's defIdx.
            MonsterCatalog.Init();
            AICatalog.Init();
            MapBuildCatalog.Init();
            LootCatalog.Init();
            PlayerMgr.Init();
            CharDefMgr.Init();
            MenuMgr.Init();
            GameStateMgr.Init();
            GameDirector.Init();
            pMan = new ParticleManager();
            // This fills all 32 slots with characters that do not exist yet; UpdateLobby brings
            // the four player slots to life.
            CharMgr.Init();
        }

        protected override void Update(GameTime gameTime)
        {
            // At 60 frames a second, this passes about 0.0167.
            Step((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (quitSignal)
                Exit();
            base.Update(gameTime);
        }

        /// <summary>
        /// One frame of realTime seconds.
        /// </summary>
        internal static void Step(float realTime)
        {
            frameTime = realTime;
            // With slow at 0.5 and 0.016 s frames, frameTime is 0.0016 for about 31 frames, half a
            // real second. The last subtraction can leave slow below zero, which ends the slow
            // motion.
            if (slow > 0)
            {
                slow -= realTime;
                frameTime /= 10;
            }

            // Any other state steps nothing here.
            switch (GameStateMgr.gameState)
            {
                case GameStateMgr.GAME_STATE_SPLASH:
                    UpdateSplash();
                    break;
                case GameStateMgr.GAME_STATE_MENU:
                    // While paused, only the menus read input, and the lobby or play stands still.
                    if (GameStateMgr.pause)
                        MenuMgr.Update();
                    else
                        UpdateLobby();
                    break;
                case GameStateMgr.GAME_STATE_PLAYING:
                    if (GameStateMgr.pause)
                        MenuMgr.Update();
                    else
                        UpdatePlay();
                    break;
            }

            // The beat track plays in play, paused or not; splash and lobby get the soft track.
            Music.SetMusic(GameStateMgr.gameState == GameStateMgr.GAME_STATE_PLAYING ? Music.TRACK_BEAT : Music.TRACK_SOFT);
            Sound.Update();
            GameStateMgr.Update();
        }

        private static void UpdateSplash()
        {
            GameStateMgr.splashFrame += frameTime;
            // Checking transState keeps a key held through the splash from starting TransOut again
            // every frame.
            if (GameStateMgr.transState == GameStateMgr.TRANS_STATE_NONE &&
                (GameStateMgr.splashFrame > SPLASH_TIME || AnyKey()))
                GameStateMgr.TransOut();
        }

        private static bool AnyKey()
        {
            // Any keyboard key counts; on pads, only A or Start counts, for the four player slots.
            if (Keyboard.GetState().GetPressedKeyCount() > 0)
                return true;
            for (int i = 0; i < CharMgr.PLAYER_SLOTS; i++)
            {
                GamePadState gs = GamePad.GetState((PlayerIndex)i);
                if (gs.Buttons.A == ButtonState.Pressed || gs.Buttons.Start == ButtonState.Pressed)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The lobby keeps the four slot characters live, so that each slot's keys (and the
        /// menu's, MenuMgr.keyIdx) are read through its character. Once every joined slot is
        /// ready the game starts.
        /// </summary>
        private static void UpdateLobby()
        {
            GameStateMgr.menuFrame += frameTime;
            for (int i = 0; i < CharMgr.PLAYER_SLOTS; i++)
            {
                Character c = CharMgr.character[i];
                // A dead slot, or one reused with another keyIdx, is rebuilt as an ARROWHEAD at
                // the origin, facing right, on the friendly team.
                if (!c.exists || c.keyIdx != i)
                    c.Init(MonsterCatalog.ARROWHEAD, Vector2.Zero, 1, i, Characters.FRIENDLY_TEAM);
                // Keys are read directly rather than through Character.Update, so lobby characters
                // neither animate nor move.
                c.keys.Update(GamePad.GetState((PlayerIndex)i));
                LobbyKeys(i, c.keys);
            }

            // One slot READY and the rest OUT starts the game; any slot still IN holds it; all OUT
            // never starts.
            bool joined = false;
            bool allReady = true;
            foreach (int state in GameStateMgr.playerState)
            {
                if (state != GameStateMgr.PLAYER_STATE_OUT)
                    joined = true;
                if (state == GameStateMgr.PLAYER_STATE_IN)
                    allReady = false;
            }
            // The game does not start while a menu is open or a transition is running.
            if (joined && allReady && !GameStateMgr.pause && GameStateMgr.transState == GameStateMgr.TRANS_STATE_NONE)
                GameStateMgr.TransOut();
        }

        /// <summary>
        /// A slot's keys in the lobby: jump joins it, then readies it; cancel opens the main menu
        /// for it, once the grace after the last menu has run out.
        /// </summary>
        internal static void LobbyKeys(int slot, CharKeys keys)
        {
            if (GameStateMgr.pause)
                return;
            // Each frame keyJump is true raises the slot's state by one, stopping at READY.
            if (keys.keyJump && GameStateMgr.playerState[slot] < GameStateMgr.PLAYER_STATE_READY)
                GameStateMgr.playerState[slot]++;
            // menuGrace keeps the cancel key that closed a menu from reopening it at once.
            if (keys.keyGrab && GameStateMgr.menuGrace <= 0)
            {
                GameStateMgr.pause = true;
                // The menu then reads this slot's keys.
                MenuMgr.keyIdx = slot;
                MenuMgr.level = MenuMgr.LEVEL_MAIN;
                MenuMgr.state = MenuMgr.STATE_IN;
                MenuMgr.transFrame = 0;
            }
        }

        private static void UpdatePlay()
        {
            // The camera follows the characters, so it is stepped after they have moved this
            // frame.
            GameDirector.Update();
            CharMgr.Update();
            pMan.Update();
            MapMgr.Update();
            CamMgr.Update();
            QuakeManager.UpdateQuake();
            FXDraw.Update();
        }

        protected override void Draw(GameTime gameTime)
        {
            // Outside play, the target is only cleared to black.
            GraphicsDevice.SetRenderTarget(sceneTarget);
            GraphicsDevice.Clear(Color.Black);
            if (GameStateMgr.gameState == GameStateMgr.GAME_STATE_PLAYING)
                DrawPlay();
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);
            FXDraw.CompleteBurstEffect(sceneTarget);

            // Text and menus go on the back buffer after the scene, so they lie over it.
            SpriteTools.BeginAlpha();
            switch (GameStateMgr.gameState)
            {
                case GameStateMgr.GAME_STATE_SPLASH:
                    DrawSplash();
                    break;
                case GameStateMgr.GAME_STATE_MENU:
                    DrawLobby();
                    break;
            }
            if (GameStateMgr.pause)
                MenuMgr.Draw();
            SpriteTools.End();

            // This comes after the batch ends, so it draws last, over everything.
            GameStateMgr.Draw();
            base.Draw(gameTime);
        }

        /// <summary>
        /// The room behind, the back particles, the characters, the front particles, the room in
        /// front, then the round's titles.
        /// </summary>
        private void DrawPlay()
        {
            // MapMgr begins and ends its own batches, so the characters fall between its back and
            // front passes.
            MapMgr.DrawBack(tintEffect);
            SpriteTools.BeginAlpha();
            pMan.Draw(PARTICLE_DRAW.BACK);
            SpriteTools.End();
            // Characters and front particles blend premultiplied; back particles and titles do
            // not.
            SpriteTools.BeginPMAlpha();
            CharMgr.Draw();
            SpriteTools.End();
            SpriteTools.BeginPMAlpha();
            pMan.Draw(PARTICLE_DRAW.FRONT);
            SpriteTools.End();
            MapMgr.DrawFore(tintEffect);
            SpriteTools.BeginAlpha();
            GameDirector.Draw();
            SpriteTools.End();
        }

        private static void DrawSplash()
        {
            Text.DrawText(new StringBuilder("ProjArrow"), new Vector2(ScrollManager.screenSize.X / 2, 300), Color.White, 2, Text.ALIGN_CENTER);
        }

        private static void DrawLobby()
        {
            Text.DrawText(new StringBuilder("Join the fight"), new Vector2(ScrollManager.screenSize.X / 2, 100), Color.White, 1.5f, Text.ALIGN_CENTER);
            for (int i = 0; i < CharMgr.PLAYER_SLOTS; i++)
            {
                // Slot 3 is also the keyboard, so its prompt names Enter.
                string key = i == 3 ? "A or Enter" : "A";
                string line = "Player " + (i + 1) + ": press " + key + " to join";
                Color color = Color.Gray;
                // Any state other than IN or READY keeps the grey join line.
                switch (GameStateMgr.playerState[i])
                {
                    case GameStateMgr.PLAYER_STATE_IN:
                        line = "Player " + (i + 1) + ": press " + key + " when ready";
                        color = Color.White;
                        break;
                    case GameStateMgr.PLAYER_STATE_READY:
                        line = "Player " + (i + 1) + ": READY";
                        color = Color.Yellow;
                        break;
                }
                // Rows fall 70 pixels apart from y 250: at 250, 320, 390 and 460.
                Text.DrawText(new StringBuilder(line), new Vector2(ScrollManager.screenSize.X / 2, 250 + i * 70), color, 1, Text.ALIGN_CENTER);
            }
            Text.DrawText(new StringBuilder("B or Escape: menu"), new Vector2(ScrollManager.screenSize.X / 2, 600), Color.Gray, 0.8f, Text.ALIGN_CENTER);
        }
    }
}
