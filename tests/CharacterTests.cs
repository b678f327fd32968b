/*
 * Drives characters through their real update path and checks fights, grabs, animation timing,
 * scripts, movement, slot filling, hit rects and def coverage. Each test starts from a reset world
 * on a flat map. Characters come from Play.Spawn, input goes through Play.Press or by setting keys
 * directly, and time moves with Play.Run. The shared xUnit collection keeps these tests from
 * running in parallel with others in it.
 */
using Microsoft.Xna.Framework;
using ProjArrow.character;
using ProjArrow.character.def;
using ProjArrow.map;
using ProjArrow.monsters;
using ProjArrow.particles;
using Xunit;

namespace ProjArrow.Tests
{
    /// <summary>
    /// Characters through their own classes: keys, the animation and its script, the
    /// simulation, the draw that keeps a grab.
    /// </summary>
    [Collection("game")]
    public class CharacterTests
    {
        /// <summary>
        /// Runs before every test, so no state carries over between tests; the injected fixture is
        /// not otherwise used here.
        /// </summary>
        public CharacterTests(GameFixture fixture)
        {
            Play.Reset();
            Play.FlatMap();
        }

        [Fact]
        public void AnAttackFiresProjectilesThatHurtACandyInRangeOnly()
        {
            // The candy 100 to the right is in reach. The one at 1600 serves as the control for
            // reach.
            Character player = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1100, 0, Characters.ENEMY_TEAM);
            Character far = Play.Spawn(MonsterCatalog.GUARD, 1600, 0, Characters.ENEMY_TEAM);
            Play.Press(player, k => k.keyAttack = true);
            Assert.Equal("attack", player.anim.animName);
            // Half a second covers the whole attack, from both swings landing to the return to
            // idle.
            Play.Run(0.5f);
            // Two swings of 5 each.
            Assert.Equal(10, candy.hp);
            Assert.Equal(player.ID, candy.lastHitBy);
            // The far candy keeps its full 20, so the projectiles reach only a short way.
            Assert.Equal(20, far.hp);
            Assert.Equal("idle", player.anim.animName);
        }

        [Fact]
        public void ACandyChasesAndHitsBack()
        {
            Character player = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1700, 0, Characters.ENEMY_TEAM);
            // Gives the candy the AI its catalog entry names, so it moves and attacks without
            // input.
            candy.ai.Init(MonsterCatalog.monster[MonsterCatalog.GUARD].ai);
            Play.Run(4);
            // In 4 s it closes from 1700 to under 1300, within 300 of the player.
            Assert.True(candy.loc.X < 1300);
            // Steps one frame at a time, for at most 1200 frames, until the player first loses hp.
            for (int i = 0; i < 1200 && player.hp == 100; i++)
                Play.Run(Play.DT);
            Assert.True(player.hp < 100);
        }

        [Fact]
        public void TheGrabHoldsACandyThenHangsItOnTheRopeUntilItIsDone()
        {
            Character player = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1100, 0, Characters.ENEMY_TEAM);
            Play.Press(player, k => k.keyGrab = true);
            Play.Run(0.3f, true);
            // Within 0.3 s the grab has moved on to hangexe, and each side records the other by
            // ID.
            Assert.Equal("hangexe", player.anim.animName);
            Assert.Equal(candy.ID, player.update.grabbing);
            Assert.Equal(player.ID, candy.update.grabbedBy);
            // The holder's arm carries the candy by its neck, up off the floor.
            Assert.True(candy.loc.Y < Play.FLOOR - 40);
            // The candy stays between the holder's x and 60 to its right.
            Assert.InRange(candy.loc.X, player.loc.X, player.loc.X + 60);

            // Another 1.1 s ends the hold. Both links reset to -1, and the candy plays neckarrow
            // as ethereal while its hang count runs.
            Play.Run(1.1f, true);
            Assert.Equal("neckarrow", candy.anim.animName);
            Assert.True(candy.ethereal);
            Assert.Equal(-1, candy.update.grabbedBy);
            Assert.Equal(-1, player.update.grabbing);
            Assert.True(candy.update.hangFrame > 1);

            // 5.5 s more and the hanging candy is gone, counted as the player's one kill.
            Play.Run(5.5f, true);
            Assert.False(candy.exists);
            Assert.Equal(1, player.kills);
        }

        [Fact]
        public void AnimationsSwitchLoopAndFireTriggersOncePerKey()
        {
            Character c = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            c.anim.SetAnimation("jgrabbed");
            Play.Run(0.3f);
            Assert.Equal("jgrabbed", c.anim.animName);
            float frame = c.anim.frame;
            // Setting the animation that is already playing keeps its time. Passing true restarts
            // it at 0.
            c.anim.SetAnimation("jgrabbed");
            Assert.Equal(frame, c.anim.frame);
            c.anim.SetAnimation("jgrabbed", true);
            Assert.Equal(0, c.anim.frame);

            // run: two keys of 0.12 s, then a key of no duration: back to key 0.
            c.keys.keyRightRun = true;
            c.anim.SetAnimation("run");
            // 0.13 s ends key 0 and leaves 0.01 into key 1. Another 0.12 makes 0.25, past the two
            // keys' 0.24.
            Play.Run(0.13f);
            Assert.Equal(1, c.anim.key);
            Play.Run(0.12f);
            Assert.Equal(0, c.anim.key);
            c.keys.Clear();

            // dodge's first key holds one dust trigger: fired as the key starts, not each frame.
            Game1.pMan = new ParticleManager();
            c.anim.SetAnimation("dodge");
            Play.Run(0.2f);
            // 0.2 s spans many frames, yet exactly one dust particle exists.
            Assert.Equal(1, Play.Count(PType.DUST));
        }

        [Fact]
        public void ScriptsHandOnAndAHeldAttackChargesTheStrongHit()
        {
            Character c = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1100, 0, Characters.ENEMY_TEAM);
            c.anim.SetAnimation("jmid");
            Play.Run(0.3f);
            // jmid's script hands on to jfall within 0.3 s.
            Assert.Equal("jfall", c.anim.animName);
            // With block held, shieldup goes on to shield; letting go leads back to idle.
            c.keys.keyBlock = true;
            c.anim.SetAnimation("shieldup");
            Play.Run(0.2f);
            Assert.Equal("shield", c.anim.animName);
            c.keys.Clear();
            Play.Run(0.2f);
            Assert.Equal("idle", c.anim.animName);

            c.keys.keyAttack = true;
            c.keys.keyHoldX = true;
            // Attack is pressed for a single frame while the hold key stays down afterwards.
            Play.Run(Play.DT);
            c.keys.keyAttack = false;
            Play.Run(1.2f);
            // The attack waits at its charging key while attack is held.
            Assert.Equal("attack", c.anim.animName);
            // 1.2 s of holding brings the charge to its full value of 1.
            Assert.Equal(1, c.update.chargeVal);

            // A charged strong hit breaks a block that stops it uncharged (HitManager's block
            // rule reads this downward swing as coming from the candy's back) and shakes the
            // screen by the charge.
            candy.face = 1;
            // Turning the candy to face 1 with block held sets up the block the charged hit must
            // break.
            candy.keys.keyBlock = true;
            c.keys.keyStrong = true;
            Play.Run(Play.DT);
            c.keys.Clear();
            Assert.Equal("strong", c.anim.animName);
            // 0.3 s lets both swings land: 20 less 5, 5 and 15 leaves -5.
            Play.Run(0.3f);
            // Its two swings take 5 each; the full charge adds 15.
            Assert.Equal(-5, candy.hp);
            Assert.True(QuakeManager.quake > 0.5f);
            Play.Run(0.3f);
            Assert.Equal("idle", c.anim.animName);
            // Back at idle, the charge is spent.
            Assert.Equal(0, c.update.chargeVal);
        }

        [Fact]
        public void ADeadCandyKnockedUpShattersWhenItLandsAndCountsAKill()
        {
            Character player = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Character candy = Play.Spawn(MonsterCatalog.GUARD, 1100, 0, Characters.ENEMY_TEAM);
            // The candy starts at 0 hp, so the upward hit that follows juggles a candy that is
            // already dead.
            candy.hp = 0;
            Play.Press(player, k => { k.keyAttack = true; k.keyUp = true; });
            Assert.Equal("attackup", player.anim.animName);
            Play.Run(0.3f);
            Assert.Equal(Characters.STATE_JUGGLING, candy.state);
            // Gives it at most 200 frames to fall and land.
            for (int i = 0; i < 200 && candy.exists; i++)
                Play.Run(Play.DT);
            Assert.False(candy.exists);
            Assert.Equal(1, player.kills);
            // More than 50 shards of the two piece types show it shattered.
            Assert.True(Play.Count(PType.PIECE) + Play.Count(PType.GLOW_PIECE) > 50);
        }

        [Fact]
        public void ADownedPlayerLiesDeadThenGetsUp()
        {
            Character c = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            // Negative hp counts as down: within 0.1 s the player plays dying in the DEAD state.
            c.hp = -5;
            Play.Run(0.1f);
            Assert.Equal("dying", c.anim.animName);
            Assert.Equal((int)CHAR_STATE.DEAD, c.state);
            // 15.5 s later it is up again, idle and on the ground.
            Play.Run(15.5f);
            Assert.Equal("idle", c.anim.animName);
            Assert.Equal(Characters.STATE_ON_GROUND, c.state);
        }

        [Fact]
        public void JumpsFallBackToTheFloorAndADoubleJumpGoesHigher()
        {
            Character c = Play.Spawn(MonsterCatalog.ARROWHEAD, 1000, 1, Characters.FRIENDLY_TEAM);
            Play.Press(c, k => k.keyJump = true);
            Assert.Equal(Characters.STATE_JUGGLING, c.state);
            float top = c.loc.Y;
            // Smaller y is higher, so the lowest y over 30 frames is the first jump's peak.
            for (int i = 0; i < 30; i++)
            {
                Play.Run(Play.DT);
                top = System.Math.Min(top, c.loc.Y);
            }
            // A second jump in the air plays flip.
            Play.Press(c, k => k.keyJump = true);
            Assert.Equal("flip", c.anim.animName);
            float top2 = c.loc.Y;
            for (int i = 0; i < 40; i++)
            {
                Play.Run(Play.DT);
                top2 = System.Math.Min(top2, c.loc.Y);
            }
            // The double jump peaks more than 100 above the first.
            Assert.True(top2 < top - 100);
            Play.Run(1.5f);
            Assert.Equal(Characters.STATE_ON_GROUND, c.state);
            // Landing puts the character exactly at floor height.
            Assert.Equal(Play.FLOOR, c.loc.Y);
        }

        [Fact]
        public void DownAndJumpDropThroughALedgeAndAWallIsSlidAndJumpedOff()
        {
            // A ledge cell at row 6: its top at 900.
            MapMgr.Map().colLayer.col[5, 6] = Map.COL_LEDGE;
            Character c = Play.Spawn(MonsterCatalog.ARROWHEAD, 1100, 1, Characters.FRIENDLY_TEAM);
            // Set on the ledge's top; after 0.2 s it is still at 900, so the ledge holds it.
            c.loc.Y = 900;
            Play.Run(0.2f);
            Assert.Equal(900, c.loc.Y);
            // Down plus jump drops it through to the floor within 1 s.
            Play.Press(c, k => { k.keyDown = true; k.keyJump = true; });
            Play.Run(1);
            Assert.Equal(Play.FLOOR, c.loc.Y);

            // Running into the right wall in the air: a slide, then a jump off it to the left.
            c.loc = new Vector2(MapMgr.Map().xUnits * 10 * 200 - 300, 700);
            c.state = Characters.STATE_JUGGLING;
            c.traj = Vector2.Zero;
            c.anim.SetAnimation("drop");
            c.keys.keyRightRun = true;
            Play.Run(0.4f);
            Assert.Equal("wall", c.anim.animName);
            // While on the wall its fall speed stays at 100 or less.
            Assert.True(c.traj.Y <= 100);
            Play.Press(c, k => { k.keyRightRun = true; k.keyJump = true; });
            Assert.Equal("wallflip", c.anim.animName);
            // Jumping off sends it up and to the left, away from the wall.
            Assert.True(c.traj.X < 0 && c.traj.Y < 0);
        }

        [Fact]
        public void MonstersTakeTheFreeSlotsAfterThePlayers()
        {
            Assert.Null(CharMgr.GetCharacter(0));
            // The first monster takes slot PLAYER_SLOTS, the first one after the player slots.
            int first = CharMgr.AddCharacter(MonsterCatalog.BRUISER, new Vector2(1000, Play.FLOOR), 0, -1, Characters.ENEMY_TEAM);
            Assert.Equal(CharMgr.PLAYER_SLOTS, first);
            Character giant = CharMgr.GetCharacter(first);
            // A bruiser starts with 500 hp and 100 poise.
            Assert.Equal(500, giant.hp);
            Assert.Equal(100, giant.poise);
            // Adds guards until AddCharacter returns -1, which fills every free slot. Slot 0 still
            // stays empty while the last slot is taken.
            while (CharMgr.AddCharacter(MonsterCatalog.GUARD, new Vector2(500, Play.FLOOR), 0, -1, Characters.ENEMY_TEAM) > -1)
            {
            }
            Assert.Null(CharMgr.GetCharacter(0));
            Assert.True(CharMgr.character[CharMgr.character.Length - 1].exists);
        }

        [Fact]
        public void AGiantIsHitWhereItsPartsAreDrawn()
        {
            Character giant = Play.Spawn(MonsterCatalog.BRUISER, 1000, 1, Characters.ENEMY_TEAM);
            // One frame builds the hit rects from the drawn parts.
            Play.Run(Play.DT);
            // Body (300x450 at 0.3) and arm, which reaches beyond the 100-wide body box.
            Assert.Equal(2, giant.rects.total);
            // 300 x 0.3 = 90 wide and 450 x 0.3 = 135 tall. x 955 centres it on 1000, and 1065 +
            // 135 puts its bottom at 1200.
            Assert.Equal(new Rectangle(955, 1065, 90, 135), giant.rects.rect[0]);
            Rectangle arm = giant.rects.rect[1];
            // The arm passes 1050, the edge of a 100-wide box about x 1000.
            Assert.True(arm.Right > 1050);
            // Turned to face 0 and rebuilt, the arm reaches left past 950.
            giant.face = 0;
            giant.rects.Update();
            Assert.True(giant.rects.rect[1].Left < 950);
        }

        [Fact]
        public void EveryDefHoldsEveryAnimationTheCodeSets()
        {
            // Every animation name the game sets; each monster's def must hold them all.
            string[] names = ("attack attackup block dhit dodge drop dying fatk flip fly fstrong fstrongland hang hangexe hit " +
                "hitland idle jfall jgrabbed jhit jmid jsucker land landrun neckarrow run runend runstart runturn shield shieldadv " +
                "shielddown shieldret shieldup spin srunend stagger strong turn walk walkend walkstart wall wallflip").Split(' ');
            foreach (var m in MonsterCatalog.monster)
                foreach (string name in names)
                    Assert.True(CharDefMgr.charDefList[m.defIdx].GetAnimIdx(name) > -1, "def " + m.defIdx + " lacks " + name);
        }
    }
}
