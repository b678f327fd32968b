using ProjArrow.character;
using ProjArrow.director;
using ProjArrow.map;
using ProjArrow.menu;
using ProjectTower.audio;
using Xunit;

namespace ProjArrow.Tests
{
    /// <summary>
    /// Game1's jobs: the splash, the lobby, the menus, rounds, death and pause, through Game1's
    /// own frame.
    /// </summary>
    [Collection("game")]
    public class GameTests
    {
        /// <summary>
        /// Reset leaves the game on the splash; 2.5 s in it is already fading out, and one more
        /// second lands on the lobby menu.
        /// </summary>
        [Fact]
        public void SplashFadesToTheLobby()
        {
            Play.Reset();
            Assert.Equal(GameStateMgr.GAME_STATE_SPLASH, GameStateMgr.gameState);
            Play.Step(2.5f);
            Assert.Equal(GameStateMgr.TRANS_STATE_OUT, GameStateMgr.transState);
            Play.Step(1);
            Assert.Equal(GameStateMgr.GAME_STATE_MENU, GameStateMgr.gameState);
        }

        /// <summary>
        /// The first jump joins slot 3 (IN) and the second readies it (READY); a joined slot alone
        /// does not start the game, but a ready one does within 1.1 s.
        /// </summary>
        [Fact]
        public void TwoJumpsReadyASlotAndTheGameStarts()
        {
            Play.Reset();
            GameStateMgr.gameState = GameStateMgr.GAME_STATE_MENU;
            Play.Step(0.5f);
            Assert.True(Music.library[Music.TRACK_SOFT].cue.IsPlaying);

            CharKeys keys = CharMgr.character[3].keys;
            keys.keyJump = true;
            Game1.LobbyKeys(3, keys);
            Assert.Equal(GameStateMgr.PLAYER_STATE_IN, GameStateMgr.playerState[3]);
            // Half a second after joining, the lobby is still up, so joining alone starts nothing.
            Play.Step(0.5f);
            Assert.Equal(GameStateMgr.GAME_STATE_MENU, GameStateMgr.gameState);
            keys.keyJump = true;
            Game1.LobbyKeys(3, keys);
            Assert.Equal(GameStateMgr.PLAYER_STATE_READY, GameStateMgr.playerState[3]);

            Play.Step(1.1f);
            Assert.Equal(GameStateMgr.GAME_STATE_PLAYING, GameStateMgr.gameState);
            Assert.Equal(GameStateMgr.PLAYER_STATE_PLAYING, GameStateMgr.playerState[3]);
            Character player = CharMgr.character[3];
            Assert.True(player.exists);
            // The character keeps the slot's key index, so slot 3 is driven by keyset 3.
            Assert.Equal(3, player.keyIdx);
            // Slot 0 never joined, so it gets no character.
            Assert.False(CharMgr.character[0].exists);
            Assert.Equal(GameDirector.PHASE_INTRO, GameDirector.phase);
            Play.Step(1);
            Assert.True(Music.library[Music.TRACK_BEAT].cue.IsPlaying);
            // The lobby track is paused, not stopped, while the beat plays.
            Assert.True(Music.library[Music.TRACK_SOFT].cue.IsPaused);
        }

        /// <summary>
        /// Cancel is ignored while menuGrace runs; once it runs out, cancel opens the main menu
        /// owned by the slot that pressed it.
        /// </summary>
        [Fact]
        public void CancelOpensTheMainMenuOnceItsGraceIsOverAndReturnClosesIt()
        {
            Play.Reset();
            GameStateMgr.gameState = GameStateMgr.GAME_STATE_MENU;
            Play.Step(0.1f);
            CharKeys keys = CharMgr.character[2].keys;
            keys.keyGrab = true;
            // A 0.1 s grace makes this first press fall inside it and be dropped.
            GameStateMgr.menuGrace = 0.1f;
            Game1.LobbyKeys(2, keys);
            Assert.False(GameStateMgr.pause);

            // 0.2 s outlasts the 0.1 s grace.
            Play.Step(0.2f);
            keys.keyGrab = true;
            Game1.LobbyKeys(2, keys);
            Assert.True(GameStateMgr.pause);
            Assert.Equal(MenuMgr.LEVEL_MAIN, MenuMgr.level);
            Assert.Equal(2, MenuMgr.keyIdx);

            Play.Step(0.2f);
            MenuMgr.menuLevel[MenuMgr.LEVEL_MAIN].selItem = Main.RETURN;
            MenuMgr.menuLevel[MenuMgr.LEVEL_MAIN].Select();
            Play.Step(0.2f);
            Assert.False(GameStateMgr.pause);
            // Closing starts a new grace, so the lobby ignores cancel again for a while.
            Assert.True(GameStateMgr.menuGrace > 0);
        }

        [Fact]
        public void MainMenuPagesGoAndComeBackAndQuitYesEndsTheProgram()
        {
            Play.Reset();
            GameStateMgr.gameState = GameStateMgr.GAME_STATE_MENU;
            Play.Step(0.1f);
            // A cancel from slot 3 opens the main menu for keyset 3.
            Game1.LobbyKeys(3, new CharKeys(CharMgr.character[3]) { keyGrab = true });
            Play.Step(0.2f);

            MenuLevel main = MenuMgr.menuLevel[MenuMgr.LEVEL_MAIN];
            foreach (int page in new[] { Main.HOW_TO_PLAY, Main.CREDITS })
            {
                main.selItem = page;
                main.Select();
                Play.Step(0.3f);
                Assert.NotEqual(MenuMgr.LEVEL_MAIN, MenuMgr.level);
                // Selecting on a page with its default item goes back to the main level.
                MenuMgr.menuLevel[MenuMgr.level].Select();
                Play.Step(0.3f);
                Assert.Equal(MenuMgr.LEVEL_MAIN, MenuMgr.level);
            }

            main.selItem = Main.QUIT;
            main.Select();
            Play.Step(0.3f);
            Assert.Equal(MenuMgr.LEVEL_MAIN_QUIT_YOU_SURE, MenuMgr.level);
            // Quit only asks first; nothing ends until YES.
            Assert.False(Game1.quitSignal);
            MenuMgr.menuLevel[MenuMgr.level].selItem = MainQuitYouSure.YES;
            MenuMgr.menuLevel[MenuMgr.level].Select();
            Play.Step(0.2f);
            Assert.True(Game1.quitSignal);
            // quitSignal is static and outlives this test, so it is cleared for the rest of the
            // collection.
            Game1.quitSignal = false;
        }

        /// <summary>
        /// With the round cleared, the next frame runs at a tenth of the step; 4.5 s later round 1
        /// opens on a different map.
        /// </summary>
        [Fact]
        public void AClearedRoundGoesSlowThenTheNextRoundComesOnTheOtherRoom()
        {
            Play.StartGame();
            Play.Step(3);
            Assert.Equal(GameDirector.PHASE_FIGHT, GameDirector.phase);
            Map first = MapMgr.Map();

            // Empties the pool and removes every enemy so the director sees nothing left to fight.
            GameDirector.monsterPool = 0;
            foreach (Character c in CharMgr.character)
                if (c.team == Characters.ENEMY_TEAM)
                    c.exists = false;
            Play.Step(Play.DT);
            Assert.Equal(GameDirector.PHASE_ROUND_COMPLETE, GameDirector.phase);
            Play.Step(Play.DT);
            // A frame of Play.DT advances the game by Play.DT / 10.
            Assert.Equal(Play.DT / 10, Game1.frameTime, 5);

            Play.Step(4.5f);
            Assert.Equal(1, GameDirector.round);
            Assert.Equal(GameDirector.PHASE_INTRO, GameDirector.phase);
            Assert.NotSame(first, MapMgr.Map());
            Assert.True(MapMgr.Map().lDoor[0]);
        }

        [Fact]
        public void DyingShowsTheDeadPhaseThenTheLobby()
        {
            Character player = Play.StartGame();
            // 3.2 s is past the intro; at 3 s the fight phase is already on.
            Play.Step(3.2f);
            player.hp = -1;
            Play.Step(Play.DT);
            Assert.Equal(GameDirector.PHASE_DEAD, GameDirector.phase);
            Play.Step(5);
            Assert.Equal(GameStateMgr.GAME_STATE_MENU, GameStateMgr.gameState);
            // The dead player's slot returns as joined but not ready, so another jump is needed to
            // play again.
            Assert.Equal(GameStateMgr.PLAYER_STATE_IN, GameStateMgr.playerState[3]);
        }

        [Fact]
        public void PauseHoldsThePlayAndQuitYesReturnsToTheLobby()
        {
            Play.StartGame();
            Play.Step(0.5f);
            GameStateMgr.pause = true;
            // Sets the pause menu up as cancel would: owner keyset 3, pause level, opening.
            MenuMgr.keyIdx = 3;
            MenuMgr.level = MenuMgr.LEVEL_PAUSE;
            MenuMgr.state = MenuMgr.STATE_IN;
            float frame = GameDirector.frame;
            Play.Step(0.3f);
            // The director's frame does not advance while paused.
            Assert.Equal(frame, GameDirector.frame);

            MenuMgr.menuLevel[MenuMgr.LEVEL_PAUSE].selItem = Pause.QUIT;
            MenuMgr.menuLevel[MenuMgr.LEVEL_PAUSE].Select();
            Play.Step(0.3f);
            MenuMgr.menuLevel[MenuMgr.LEVEL_QUIT_YOU_SURE].selItem = QuitYouSure.YES;
            MenuMgr.menuLevel[MenuMgr.LEVEL_QUIT_YOU_SURE].Select();
            Play.Step(0.3f);
            // Quitting from pause clears the pause as well as going back to the lobby.
            Assert.False(GameStateMgr.pause);
            Assert.Equal(GameStateMgr.GAME_STATE_MENU, GameStateMgr.gameState);
        }
    }
}
