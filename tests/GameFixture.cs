using Microsoft.Xna.Framework;
using ProjArrow;
using ProjArrow.character;
using ProjArrow.director;
using ProjArrow.draw;
using ProjArrow.map;
using ProjArrow.map.mapGen;
using ProjArrow.menu;
using ProjArrow.particles;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjArrow.Tests
{
    /// <summary>
    /// One real Game1 for every test: its first frame loads the content and the catalogs. The
    /// game's state is static, so each test sets up what it needs (Play.Reset).
    /// </summary>
    public class GameFixture
    {
        public static Game1 game;

        public GameFixture()
        {
            if (game == null)
            {
                game = new Game1();
                game.RunOneFrame();
            }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public static class Play
    {
        public const float DT = 1 / 60f;

        /// <summary>
        /// The top of the floor of FlatMap.
        /// </summary>
        public const float FLOOR = 1200;

        /// <summary>
        /// Back to a game just started on its splash screen, with no one in it.
        /// </summary>
        public static void Reset()
        {
            Game1.slow = 0;
            Game1.quitSignal = false;
            Game1.frameTime = DT;
            GameStateMgr.Init();
            GameStateMgr.transState = GameStateMgr.TRANS_STATE_NONE;
            GameStateMgr.pause = false;
            GameStateMgr.menuGrace = 0;
            MenuMgr.Init();
            MenuMgr.state = MenuMgr.STATE_NONE;
            GameDirector.Init();
            GameDirector.round = 0;
            GameDirector.monsterPool = 0;
            CharMgr.Init();
            Game1.pMan = new ParticleManager();
            MapMgr.Create();
            ScrollManager.scroll = Vector2.Zero;
            ScrollManager.zoom = -10;
            ScrollManager.UpdateCannedValues();
            QuakeManager.quake = 0;
            FXDraw.burstVal = 0;
        }

        /// <summary>
        /// Runs the game's own frame (Game1.Step) for that many seconds, at 60 frames a second.
        /// </summary>
        public static void Step(float seconds)
        {
            for (float t = 0; t < seconds; t += DT)
            {
                Game1.Step(DT);
                FrameworkDispatcher.Update();
            }
        }

        /// <summary>
        /// A game started by slot 4 (the keyboard) alone, through the lobby's own start.
        /// </summary>
        public static Character StartGame()
        {
            Reset();
            GameStateMgr.gameState = GameStateMgr.GAME_STATE_MENU;
            GameStateMgr.playerState[3] = GameStateMgr.PLAYER_STATE_READY;
            Step(1.1f);
            return CharMgr.character[3];
        }

        /// <summary>
        /// A flat room, two units wide, walled, its floor's top at FLOOR; built by MapBuild.
        /// </summary>
        public static Map FlatMap()
        {
            Map map = new Map(new MapGenNode(0, 0, 2, 1, new bool[1], new bool[1], 0));
            new MapBuild().DoOutline(map, 0, 0, MapBuild.TILE_STOCKADE, 1, MapBuild.TILE_EARTH, 1, MapBuild.TILE_GRASS, 1);
            MapMgr.map = new[] { map };
            MapMgr.curMap = 0;
            MapMgr.transMgr = new TransitionMgr();
            return map;
        }

        /// <summary>
        /// A character standing on FlatMap's floor, with no pad and no AI, so the keys a test
        /// sets stay set.
        /// </summary>
        public static Character Spawn(int monsterIdx, float x, int face, int team)
        {
            Character c = CharMgr.character[CharMgr.AddCharacter(monsterIdx, new Vector2(x, FLOOR), face, -1, team)];
            c.ai.Init(-1);
            c.state = Characters.STATE_ON_GROUND;
            c.anim.SetAnimation("idle");
            return c;
        }

        /// <summary>
        /// The characters and particles for that many seconds; with draw, the characters are
        /// drawn each frame too (CharDraw keeps grabs and places held characters).
        /// </summary>
        public static void Run(float seconds, bool draw = false)
        {
            for (float t = 0; t < seconds; t += DT)
            {
                Game1.frameTime = DT;
                CharMgr.Update();
                Game1.pMan.Update();
                if (draw)
                {
                    SpriteTools.BeginPMAlpha();
                    CharMgr.Draw();
                    SpriteTools.End();
                }
            }
        }

        /// <summary>
        /// Holds keys for one frame, then lets go of them.
        /// </summary>
        public static void Press(Character c, System.Action<CharKeys> keys)
        {
            keys(c.keys);
            Run(DT);
            c.keys.Clear();
        }

        public static int Count(int type)
        {
            int n = 0;
            foreach (Particle p in Game1.pMan.particle)
                if (p.exists && p.type == type)
                    n++;
            return n;
        }
    }
}
