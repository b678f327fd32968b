/*
 * Runs the arena's round loop as a static state machine with four phases: intro, fight, round
 * complete and dead. frame counts seconds since the current phase began. Update adds
 * Game1.frameTime to frame, fires particle bursts as each banner line appears, and switches phase.
 * Every switch resets frame to 0, which the one-time checks on the next update rely on. During the
 * fight it keeps a minimum number of enemies on the field from a per-round pool. Draw paints the
 * black fades and the shaking banner text for the current phase and frame.
 */
using Microsoft.Xna.Framework;
using System.Text;
using ProjArrow.character;
using ProjArrow.map;
using ProjArrow.monsters;
using ProjectTower.audio;
using ProjectTower.hud;

namespace ProjArrow.director
{
    public class GameDirector
    {
        /// <summary>
        /// Phase ids stored in phase. Update moves intro to fight to round complete and back to
        /// intro, or from fight to dead.
        /// </summary>
        public const int PHASE_INTRO = 0;
        public const int PHASE_FIGHT = 1;
        public const int PHASE_ROUND_COMPLETE = 2;
        public const int PHASE_DEAD = 3;

        /// <summary>
        /// phase and frame are written by Update and NewGame and read by Draw. frame is seconds
        /// elapsed in the current phase. round is zero-based and shown as round+1.
        /// </summary>
        public static int phase;
        public static float frame;
        public static int round;
        /// <summary>
        /// Enemies still to be spawned this round. It is set when the intro ends and lowered by one
        /// per spawn.
        /// </summary>
        public static int monsterPool;

        /// <summary>
        /// Only sets the intro phase and leaves round and the characters alone. NewGame does the
        /// full reset.
        /// </summary>
        public static void Init()
        {
            phase = PHASE_INTRO;
            frame = 0;
        }

        public static void Draw()
        {
            // Black overlay opacity. The intro fades in from black over its first second (frame
            // 0.5 gives 0.5). Round complete fades to black between frame 2 and 3, so the screen
            // is dark when Update starts the next round. Fight and dead draw no overlay here.
            float alpha = 0;
            switch (phase)
            {
                case PHASE_INTRO:
                    if (frame < 1)
                        alpha = 1f - frame;
                    break;
                case PHASE_ROUND_COMPLETE:
                    if (frame > 2)
                        alpha = frame-2f;
                    break;

            }
            if (alpha > 0)
            {
                SpriteTools.sprite.Draw(Game1.nullTex, new Rectangle(0, 0,
                    (int)ScrollManager.screenSize.X, (int)ScrollManager.screenSize.Y
                    ), new Color(0, 0, 0, alpha));
            }

            switch (phase)
            {
                case PHASE_INTRO:
                    // Each banner has two lines. The first shows once frame passes 0 and the
                    // second once it passes 1, matching the particle bursts in Update.
                    if (frame > 0)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X/2, 100
                            );
                        // Each line shakes for its first 0.2 s. The random offset is up to (0.2 -
                        // frame)*100 px per axis, e.g. 10 px at frame 0.1, shrinking to nothing at
                        // 0.2.
                        if (frame < 0.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((0.2f - frame)*100);
                        Text.DrawText(new StringBuilder("Round "+(round+1)), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    if (frame > 1)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 200
                            );
                        if (frame < 1.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((1.2f - frame) * 100);
                        string str = "CRUSH THEM!!";
                        // The taunt cycles every four rounds by round % 4.
                        switch (round % 4)
                        {
                            case 0: str = "NO MERCY!!"; break;
                            case 1: str = "DESTROY!!"; break;
                            case 2: str = "BRING THE SUFFERING!!"; break;
                            case 3: str = "CRUSH!!"; break;
                        }

                        Text.DrawText(new StringBuilder(str), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    break;
                // Shows the round reached, one-based like the intro.
                case PHASE_DEAD:
                    if (frame > 0)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 100
                            );
                        if (frame < 0.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((0.2f - frame) * 100);
                        Text.DrawText(new StringBuilder("YOU ARE DEAD!!!"), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    if (frame > 1)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 200
                            );
                        if (frame < 1.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((1.2f - frame) * 100);
                        Text.DrawText(new StringBuilder("Reached round " + (round +1)+"."), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    break;
                case PHASE_ROUND_COMPLETE:
                    if (frame > 0)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 100
                            );
                        if (frame < 0.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((0.2f - frame) * 100);
                        Text.DrawText(new StringBuilder("Round " + (round + 1)+" completed!!!"), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    if (frame > 1)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 200
                            );
                        if (frame < 1.2f)
                            pos += Rand.GetRandomVec2(-1, 1, -1, 1) * ((1.2f - frame) * 100);
                        string str = "YOU ARE A REAL MAN NOW";
                        // The completion line cycles with period five, independent of the intro's
                        // period of four.
                        switch (round % 5)
                        {
                            case 0: str = "IT HAS BEGUN"; break;
                            case 1: str = "YOU ARE A REAL MAN NOW"; break;
                            case 2: str = "WHO IS THE REAL MONSTER?"; break;
                            case 3: str = "SKILLFUL BEYOND MEASURE"; break;
                            case 4: str = "IT GETS THE HOSE AGAIN"; break;
                        }
                        Text.DrawText(new StringBuilder(str), pos, Color.White, 2, Text.ALIGN_CENTER);
                    }
                    break;
            }
        }

        public static void Update()
        {
            // oldFrame keeps the value from before the increment, so each threshold is caught as a
            // crossing that fires on one update only.
            float oldFrame = frame;
            frame += Game1.frameTime;
            switch (phase)
            {
                case PHASE_INTRO:
                case PHASE_ROUND_COMPLETE:
                case PHASE_DEAD:
                    // Fires on the first update of a phase, since every phase change sets frame to
                    // 0. It spawns 50 pairs of particle ids 17 and 16 along a 200 px strip centred
                    // on the first banner line, moving up to 300 px/s sideways and 100 px/s
                    // vertically.
                    if (oldFrame <= 0.0f && frame > 0)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 100
                            );

                        for (int i = 0; i < 50; i++)
                        {
                            Game1.pMan.AddParticle(17, pos + Rand.GetRandomVec2(-100, 100, 0, 0),
                                Rand.GetRandomVec2(-300, 300, -100, 100), Rand.GetRandomFloat(0, 1), 0, 1, -1);
                            Game1.pMan.AddParticle(16, pos + Rand.GetRandomVec2(-100, 100, 0, 0),
                                Rand.GetRandomVec2(-300, 300, -100, 100), Rand.GetRandomFloat(0, 1), 0, 1, -1);
                        }
                    }
                    // The same burst at the second banner line, on the update where frame crosses
                    // 1.
                    if (oldFrame <= 1.0f && frame > 1)
                    {
                        Vector2 pos = new Vector2(ScrollManager.screenSize.X / 2, 200
                            );

                        for (int i = 0; i < 50; i++)
                        {
                            Game1.pMan.AddParticle(17, pos + Rand.GetRandomVec2(-100, 100, 0, 0),
                                Rand.GetRandomVec2(-300, 300, -100, 100), Rand.GetRandomFloat(0, 1), 0, 1, -1);
                            Game1.pMan.AddParticle(16, pos + Rand.GetRandomVec2(-100, 100, 0, 0),
                                Rand.GetRandomVec2(-300, 300, -100, 100), Rand.GetRandomFloat(0, 1), 0, 1, -1);
                        }
                    }
                    break;
            }
            switch (phase)
            {
                case PHASE_INTRO:
                    // True only on the first update after frame was reset to 0 on entering the
                    // intro. Every live friendly character is moved back to mid-map and put into its
                    // "fly" state.
                    if (oldFrame <= 0)
                    {
                        Sound.Play3DVox("applebud", ScrollManager.scroll, Sound.RANGE_FAR);
                        for (int i = 0; i < CharMgr.character.Length; i++)
                        {
                            // Characters are picked by exists, not hp, so friendly characters
                            // downed in the last round are brought back here.
                            if (CharMgr.character[i].exists &&
                                CharMgr.character[i].team == Characters.FRIENDLY_TEAM)
                            {
                                CharMgr.character[i].loc = new Vector2(
                                    MapMgr.map[MapMgr.curMap].xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH * 0.5f, 300);
                                CharMgr.character[i].loc.Y = CharCols.GetGround(CharMgr.character[i].loc);
                                CharMgr.character[i].state = Characters.STATE_JUGGLING;
                                CharMgr.character[i].anim.SetAnimation("fly");
                                // dyingFrame is cleared and hp is raised to the catalog maximum
                                // for the character's monster type. hp already above that maximum
                                // is left alone.
                                CharMgr.character[i].dyingFrame = 0;
                                float mhp = MonsterCatalog.monster[CharMgr.character[i].monsterIdx].maxhp;
                                if (CharMgr.character[i].hp < mhp)
                                     CharMgr.character[i].hp =
                                         mhp;
                            }
                        }

                    }
                    // After 3 s the fight starts with a pool of round*3+10 enemies, e.g. 10 in the
                    // first round and 22 when round is 4.
                    if (frame > 3)
                    {
                        frame = 0;
                        phase = PHASE_FIGHT;

                        monsterPool = round * 3 + 10;
                    }
                    break;
                case PHASE_FIGHT:
                    // Count players and monsters.
                    int numMonsters = 0;
                    // Integer division keeps the minimum flat early on. Round 0 or 1 gives 4,
                    // round 2 gives 5, round 3 gives 6 and round 6 gives 8.
                    int numMinMonsters = round*2/3+4;

                    int numPlayers = 0;
                    for (int i = 0; i < CharMgr.character.Length; i++)
                    {
                        // Enemies are counted while they exist, whatever their hp. Players are
                        // counted only when hp is above 0.
                        if (CharMgr.character[i].exists)
                        {
                            if (CharMgr.character[i].team == Characters.ENEMY_TEAM)
                                numMonsters++;
                            if (CharMgr.character[i].team == Characters.FRIENDLY_TEAM && CharMgr.character[i].hp > 0)
                                numPlayers++;
                        }
                    }

                    // At most one enemy is spawned per update, so the field refills over several
                    // frames.
                    if (numMonsters < numMinMonsters && monsterPool > 0)
                    {
                        monsterPool--;
                        int monster = MonsterCatalog.GUARD;

                        // After round 3, GUARD, GUARD_2 and GUARD_3 are mixed. In rounds 2–3, GUARD_2
                        // appears half the time.
                        if (round > 3)
                        {
                            // Case 0, or any value the switch does not list, keeps GUARD.
                            switch (Rand.GetRandomInt(0, 3))
                            {
                                case 1: monster = MonsterCatalog.GUARD_2; break;
                                case 2: monster = MonsterCatalog.GUARD_3; break;
                            }
                        }
                        else
                            if (round > 1 && Rand.CoinToss(0.5f))
                                monster = MonsterCatalog.GUARD_2;

                        // In odd rounds, a quarter of spawns are overridden to GUARD_4, whatever
                        // was picked above.
                        if (round % 2 == 1)
                        {
                            if (Rand.CoinToss(0.25f))
                                monster = MonsterCatalog.GUARD_4;

                        }


                        // Spawn x is random between 400 and the map width minus 400, at y 300, on
                        // the enemy team.
                        CharMgr.AddCharacter(monster, Rand.GetRandomVec2(400, MapMgr.map[MapMgr.curMap].xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH - 400, 300, 300), Rand.GetRandomInt(0, 2), -1, Characters.ENEMY_TEAM);
                    }
                    // The round ends only when no enemies exist and the pool is empty. While any
                    // enemy exists, having no player with hp above 0 ends the game instead. Both
                    // transitions reset frame, so the banner and bursts start fresh.
                    if (numMonsters <= 0)
                    {
                        if (monsterPool <= 0)
                        {
                            phase = PHASE_ROUND_COMPLETE;
                            frame = 0;
                            Game1.slow = 1;
                        }
                    }
                    else
                        if (numPlayers <= 0)
                        {
                            phase = PHASE_DEAD;
                            frame = 0;
                            Game1.slow = 1;
                            return;
                        }
                    break;
                case PHASE_ROUND_COMPLETE:
                    // round is raised before MapMgr.Create and the return to intro. The intro then
                    // shows the new number, and its first update places friendly characters using
                    // the map that is current after Create.
                    if (frame > 3)
                    {
                        round++;

                        MapMgr.Create();

                        frame = 0;
                        phase = PHASE_INTRO;
 
                    }
                    break;
                case PHASE_DEAD:
                    // Waits 3 s, then starts the screen fade-out. The transState test stops it
                    // from being restarted on every update, since TransOut resets transFrame to 0.
                    // When that fade completes, GameStateMgr.Update returns to the menu.
                    if (frame > 3 && GameStateMgr.transState == GameStateMgr.TRANS_STATE_NONE)
                    {
                        GameStateMgr.TransOut();
                    }
                    break;
            }
        }

        /// <summary>
        /// Called through GameStateMgr.NewGame once the menu fade-out has finished. The map is
        /// created first because character positions are computed from its width.
        /// </summary>
        public static void NewGame()
        {
            round = 0;

            MapMgr.Create();

            frame = 0;
            phase = PHASE_INTRO;

            // Every character, enemies included, is removed before players are respawned.
            for (int i = 0; i < CharMgr.character.Length; i++)
            {
                CharMgr.character[i].exists = false;
            }
            for (int i = 0; i < GameStateMgr.playerState.Length; i++)
            {
                // Any joined slot (IN, READY or PLAYING) is promoted to PLAYING and gets character
                // slot i, so player index and character index match.
                if (GameStateMgr.playerState[i] > GameStateMgr.PLAYER_STATE_OUT)
                {
                    GameStateMgr.playerState[i] = GameStateMgr.PLAYER_STATE_PLAYING;
                    // Starting x is the map centre plus (i-1.5)*100, spreading slots 0 to 3 to
                    // -150, -50, +50 and +150 px.
                    CharMgr.character[i].Init(MonsterCatalog.ARROWHEAD, new Vector2(
                        MapMgr.map[MapMgr.curMap].xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH * 0.5f+(i-1.5f)*100, 300),
                        Rand.GetRandomInt(0, 2), i, Characters.FRIENDLY_TEAM);
                    CharMgr.character[i].loc.Y = CharCols.GetGround(CharMgr.character[i].loc);
                    CharMgr.character[i].state = Characters.STATE_JUGGLING;
                    CharMgr.character[i].anim.SetAnimation("fly");
                    CharMgr.character[i].hp = MonsterCatalog.monster[CharMgr.character[i].monsterIdx].maxhp;
                    CharMgr.character[i].dyingFrame = 0;
                }
            }
        }
    }
}
