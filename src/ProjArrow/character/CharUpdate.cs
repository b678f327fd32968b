/*
 * Advances one Character's simulation each frame. Update regenerates poise, drops a grab whose
 * holder has let go, plays timed taunt sounds and moves the Character according to its state:
 * ground walking with friction and edge checks, or airborne motion with gravity. It then runs
 * script gotos and reacts to input according to the current animation name. Move advances position
 * in slices of at most 16 units and calls WallCheck, Falloff and Land as it meets walls, slope
 * boundaries and floors; Land switches back to the ground state and can remove a dead Character of
 * catalog definition 7. Grab indices and air juggle fields are read and written across Characters
 * through CharMgr, and HangMe must run before the neckarrow animation so that hangLoc is set for
 * that branch to steer toward.
 */
namespace ProjArrow.character
{
    using Microsoft.Xna.Framework;
    using ProjArrow.map;
    using ProjArrow.monsters;
    using ProjArrow.particles;
    using System;

    /// <summary>
    /// Holds per-Character motion state that lasts across frames. Other Characters reach this
    /// instance through their update field to check grabbing and to start air juggles.
    /// </summary>
    public class CharUpdate
    {

        // update struct for each Character
        // this is applied every frame to each character and its props
        private Character c; // Character this belongs to
        /// <summary>
        /// Seconds left in which Move does not land the Character while it moves down. A
        /// drop-through sets it to 0.25 so the Character falls past the ledge it stood on; it only
        /// counts down while airborne.
        /// </summary>
        public float dropFrame; // time until we can drop again
        public float chargeVal; // charging time
        /// <summary>
        /// Allows one air jump. It is set every grounded frame and while wall sliding, and cleared
        /// when the flip is used.
        /// </summary>
        private bool canFlip; // can tumble
        /// <summary>
        /// While set and airborne, horizontal speed is clamped to ±10 and falling speed to 50. Any
        /// grounded frame clears it.
        /// </summary>
        private bool floating; // set for special floating

        /// <summary>
        /// Both hold indices into CharMgr.character, or -1 when unused. A grab only lasts while the
        /// holder's grabbing equals this Character's ID; Update clears grabbedBy as soon as that
        /// stops being true.
        /// </summary>
        public int grabbing, grabbedBy; // for grabbing Characters
        /// <summary>
        /// Counts up from 1 once HangMe runs; the neckarrow branch switches phases at 1.1, 1.5 and
        /// 2. While it is above 0, Move skips floor landing on the way down.
        /// </summary>
        public float hangFrame; // spin frame during hang time attack
        /// <summary>
        /// Set by HangMe. The neckarrow branch pulls the Character up to this point and later
        /// circles it.
        /// </summary>
        private Vector2 hangLoc; // destination at end of hang

        /// <summary>
        /// Target point that the airborne branch of Update steers toward while airJuggleFrame is
        /// positive; set by SetAirJuggle.
        /// </summary>
        public Vector2 airJuggleVec;
        /// <summary>
        /// Counts down from 0.5 seconds and is inactive at 0 or below. Any grounded frame and
        /// BreakAirJuggle zero it.
        /// </summary>
        public float airJuggleFrame; // during AirJuggle, where we are

        // constructor
        public CharUpdate(Character c) { this.c = c; Clear(); }
        // clear all values to default
        public void Clear()
        {
            // -1 marks no grab in either direction, because Update only tests grabbedBy > -1. Only
            // the grab links and the hang timer are reset here.
            grabbing = grabbedBy = -1;
            hangFrame = 0;
        }

        // set for permanent floating - reduce traj caps to prevent falling
        public void Float() { floating = true; }
        // turn off floating
        public void Unfloat() { floating = false; }

        // set big air hang time
        public void HangMe()
        {
            // Starting at 1 lines the timer up with the neckarrow thresholds. The fixed -800
            // launch therefore lasts about 0.1 second, roughly 80 units, and the nonzero value
            // blocks landing in Move from now on.
            hangFrame = 1;
            // find destination for hang - upper part of the screen
            float ylim = (MapMgr.Map().yUnits * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT) * Rand.GetRandomFloat(0.4f, 0.6f);
            // Upward search step for the loop below, redrawn on each call.
            float yint = Rand.GetRandomFloat(20, 30);
            // make sure there will be break at the start of the travel
            float upLim = Rand.GetRandomFloat(100, 400);

            // Keeps the target at least upLim above the current position. Example: loc.Y 2000,
            // ylim 1500 and upLim 300 leave ylim at 1500; with loc.Y 1600, ylim becomes 1300.
            if(ylim > c.loc.Y - upLim)
                ylim = c.loc.Y - upLim;

            // The search starts at the Character's own position and changes only Y, so the hang
            // point is straight above it.
            hangLoc = c.loc;
            // Stepping upward 20 to 30 units per iteration; stops a step short of the first solid
            // cell, or above the map top, so the target never lies inside a wall.
            while (hangLoc.Y > ylim)
            {
                hangLoc.Y -= yint;
                if (CharCols.TestCol(hangLoc, false, false, false))
                {
                    hangLoc.Y += yint;
                    break;
                }
                if (hangLoc.Y < 0)
                    break;
            }

            // This animation name is what selects the neckarrow branch in Update, which drives all
            // hang motion from here on.
            c.anim.SetAnimation("neckarrow");
            // The hang runs in the air state; the neckarrow branch in Update keeps forcing it
            // and ethereal every frame.
            c.state = Characters.STATE_JUGGLING;
        }

        // update the Character - proceed with simulation
        // dependant on many factors
        public void Update(float frameTime)
        {
            // Position at the start of this frame. Move, CheckFalloff and Falloff restore or
            // compare against it when a step meets a wall, an edge or a slope boundary.
            Vector2 pLoc = c.loc;

            // giant monsters have a lot of collision rectangles
            if (MonsterCatalog.monster[c.monsterIdx].giant)
                c.rects.Update();

            // Poise regenerates by one unit per second of frameTime and is capped at maxPoise.
            if (c.poise < c.maxPoise)
            {
                c.poise += frameTime;
                if (c.poise > c.maxPoise)
                    c.poise = c.maxPoise;
            }

            // grabbed: follow the Character that's got hold on things
            if (grabbedBy > -1)
            {
                // A grabbed Character is forced into the airborne state every frame. The airborne
                // branch then skips both Move and gravity for it, so this update does not move it.
                c.state = Characters.STATE_JUGGLING;
                // The link breaks once the holder's grabbing no longer names this ID. The
                // Character then drops with a small downward speed of 10 in the jhit animation.
                if (CharMgr.character[grabbedBy].update.grabbing != c.ID)
                {
                    grabbedBy = -1;
                    c.traj.Y = 10;
                    c.anim.SetAnimation("jhit");
                }
            }

            // taunt every now and then
            c.tauntFrame -= Game1.frameTime;
            // The timer is reloaded with 1 to 10 seconds on every expiry. Only the four guard
            // monster kinds play a voice; all others just reset the timer.
            if (c.tauntFrame <= 0)
            {
                c.tauntFrame = Rand.GetRandomFloat(1.0f, 10.0f);
                switch (c.monsterIdx)
                {
                    case MonsterCatalog.GUARD:
                        {
                            // About a quarter of these taunts use the first clip and the rest use
                            // the second.
                            if (Rand.CoinToss(0.25f))
                                ProjectTower.audio.Sound.Play3DVox("candyyum", c.loc);
                            else
                                ProjectTower.audio.Sound.Play3DVox("candytaunt", c.loc);
                            break;
                        }
                    case MonsterCatalog.GUARD_2:
                    case MonsterCatalog.GUARD_4:
                        {
                            if (Rand.CoinToss(0.25f))
                                ProjectTower.audio.Sound.Play3DVox("candyyum", c.loc);
                            else
                                ProjectTower.audio.Sound.Play3DVox("candytaunt", c.loc);
                            break;
                        }
                    case MonsterCatalog.GUARD_3:
                        {
                            ProjectTower.audio.Sound.Play3DVox("bigcandytaunt", c.loc);
                            break;
                        }
                }
            }

            // state 0
            //   on ground
            // state 1
            //   in air
            switch(c.state)
            {
                // Ground branch: only horizontal motion is applied, then friction, then edge
                // handling, in that order.
                case Characters.STATE_ON_GROUND:
                    {
                        // grounded
                        canFlip = true;
                        // Touching ground ends special floating, so Float has to be called again
                        // after any landing for the caps to apply.
                        floating = false;
                        //in case of AirJuggle abortion
                        airJuggleFrame = 0;

                        // movement across ground surfaces
                        Move(pLoc, new Vector2(c.traj.X * frameTime, 0));

                        // apply friction
                        ApplyFriction();

                        //stop walking on falling edges
                        CheckFalloff(pLoc);

                        break;
                    }
                // Airborne branch: timers, the optional juggle pull, floating caps, then movement
                // and gravity.
                case Characters.STATE_JUGGLING:
                    {
                        // in the air
                        if (dropFrame > 0)
                            dropFrame -= Game1.frameTime;
                        // set for no down-dropping
                        c.platform = -1;

                        //AirJuggle for status 2, double_attack
                        if (airJuggleFrame > 0)
                        {
                            airJuggleFrame -= Game1.frameTime;
                            // Steers velocity toward twice the offset to the target, closing 14 ×
                            // frameTime of the gap each frame. Example: a target 60 units right
                            // with traj.X 0 gives v.X 120; at 1/60 s traj.X gains 28.
                            Vector2 v = (airJuggleVec - c.loc) * 2;
                            c.traj += (v - c.traj) * Game1.frameTime * 14;
                        }

                        if (floating)
                        {
                            if (c.traj.X < -10) c.traj.X = -10;
                            if (c.traj.X > 10) c.traj.X = 10;
                            // Only downward speed is capped here, so a floating Character can
                            // still rise quickly.
                            if (c.traj.Y > 50) c.traj.Y = 50;
                        }

                        // Movement uses the velocity from before this frame's gravity of 2000
                        // units per second squared is added. A grabbed Character gets neither
                        // movement nor gravity.
                        if (grabbedBy <= -1)
                        {
                            // move the Character
                            Move(pLoc, c.traj * frameTime);
                            // apply grav
                            c.traj.Y += frameTime * 2000;
                        }

                        break;
                    }
            }

            // subroutine-powered action sequencing by keys
            c.script.UpdateGotos(c, c.keys);

            // keep characters without a controller inside the map
            if (c.keyIdx < 0)
            {
                // Uncontrolled characters are kept 64 units inside both map edges; map width in
                // units is xUnits * CELLS_PER_UNIT * CELL_WIDTH.
                if (c.loc.X < 64)
                    c.loc.X = 64;
                if (c.loc.X > MapMgr.Map().xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH - 64)
                    c.loc.X = MapMgr.Map().xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH - 64;
            }

            // current animation name decides what decisions we check
            switch (c.anim.animName)
            {
                // on ground
                // here we decide which way we'll walk when we get the
                // control command
                case "idle":
                // Ground input for resting and running animations. Run keys, then attacks, jump,
                // block, grab, dodge and death are checked in that order; when several apply,
                // SetAnimation is called for each in turn.
                case "runstart":
                case "runend":
                case "run":
                case "landrun":
                case "land":
                case "srunend":
                    // Facing follows the run keys: 0 faces left and 1 faces right. If both keys
                    // are held, right wins because it is checked last.
                    if ((c.keys.keyLeftRun) || (c.keys.keyRightRun))
                    {
                        int prevFace = c.face;
                        if (c.keys.keyLeftRun)
                            c.face = 0;
                        if (c.keys.keyRightRun)
                            c.face = 1;
                        // A change of facing plays a turn: from idle it is turn, from any moving
                        // animation it is runturn.
                        if (c.face != prevFace)
                        {
                            if (c.anim.animName == "idle")
                                c.anim.SetAnimation("turn");
                            else
                                c.anim.SetAnimation("runturn");
                        }

                        // After a possible turn, resting or ending animations restart the run with
                        // runstart, while runturn, run and landrun keep playing.
                        switch (c.anim.animName)
                        {
                            case "runturn":
                            case "run":
                            case "landrun":
                                break;
                            case "idle":
                            case "runend":
                            case "srunend":
                            case "land":
                                {
                                    c.anim.SetAnimation("runstart");
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // With no run key held, run and landrun wind down to runend, walk
                        // animations to walkend, and a run that has only just started becomes
                        // srunend.
                        switch (c.anim.animName)
                        {
                            default:
                                {
                                    break;
                                }
                            case "landrun":
                            case "run":
                                {
                                    // go to "runend"
                                    c.anim.SetAnimation("runend");
                                    break;
                                }
                            case "walkstart":
                            case "walk":
                                {
                                    c.anim.SetAnimation("walkend");
                                    break;
                                }
                            case "runstart":
                                {
                                    c.anim.SetAnimation("srunend");
                                    break;
                                }
                            // reset to "shield"
                            case "shieldadv":
                            case "shieldret":
                                {
                                    // charging on the ground: no walking
                                    c.anim.SetAnimation("shield");
                                    break;
                                }
                        }
                    }

                    // calculate walking speed
                    float amount = 0;
                    // Speed fraction comes from the animation and its current key index. runstart
                    // ramps up 0.25 per key from 0.2, landrun from 0.3, and runend falls 0.1 per
                    // key from 1. Example: runstart key 2 gives 0.7 and runend key 4 gives 0.6.
                    // Animations not listed give 0.
                    switch (c.anim.animName)
                    {
                        case "shieldadv":
                            amount = 0.5f;
                            break;
                        case "shieldret":
                            amount = 0.5f;
                            break;
                        case "runstart":
                            amount = c.anim.key / 4.0f + 0.2f;
                            break;
                        case "landrun":
                            amount = c.anim.key / 4.0f + 0.3f;
                            break;
                        case "runend":
                            amount = 1.0f - c.anim.key / 10.0f;
                            break;
                        case "run":
                            amount = 1;
                            break;
                    }

                    // The fraction is clamped to 0..1 before facing sets its sign, so runstart
                    // from key 4 onward already gives full speed (4/4 + 0.2 = 1.2 becomes 1).
                    if (amount > 1)
                        amount = 1;
                    if (amount < 0)
                        amount = 0;

                    // Facing left (0) makes the target speed negative.
                    if (c.face == 0)
                        amount *= -1;

                    // now speed up, how quickly depends on which Monster
                    float mod = 400;

                    // The default top speed is 400 and the guard kinds override it. The final run
                    // speed is amount × mod, for example 300 for GUARD at full run or 150 for
                    // GUARD at runend key 5.
                    switch (c.monsterIdx)
                    {
                        case MonsterCatalog.GUARD:
                            mod = 300;
                            break;
                        case MonsterCatalog.GUARD_2:
                            mod = 500;
                            break;
                        case MonsterCatalog.GUARD_3:
                            mod = 250;
                            break; //<= Big Candy
                        case MonsterCatalog.GUARD_4:
                            mod = 300;
                            break;
                    }

                    // Eases horizontal speed toward amount * mod at rate 50 per second, which is
                    // close to an immediate set at normal frame rates. For a running GUARD_2 the
                    // target is 500.
                    c.traj.X += (amount * mod - c.traj.X) * Game1.frameTime * 50;

                    // X atttack
                    if (c.keys.keyAttack)
                    {
                        // attackup replaces attack when up is also held. Later checks in this
                        // block can still replace either one in the same frame.
                        c.anim.SetAnimation("attack");
                        if (c.keys.keyUp)
                            c.anim.SetAnimation("attackup");
                    }

                    // stone stomp!
                    if (c.keys.keyStrong)
                        c.anim.SetAnimation("strong");


                    // jump!
                    if (c.keys.keyJump)
                    {
                        //down + z: drop from platform
                        bool onLedge = false;

                        // Ledges one unit below the feet count as droppable ground
                        // here; down plus jump on them drops through instead of jumping.
                        switch (CharCols.GetCol(c.loc + new Vector2(0, 1)))
                        {
                            // Any of the three ledge types one unit below the feet counts as
                            // ground that can be dropped through.
                            case Map.COL_LEDGE: case Map.COL_LEDGE_RISE: case Map.COL_LEDGE_FALL:
                                onLedge = true;
                                break;
                        }

                        // Drop-through: the Character goes airborne with zero vertical speed and a
                        // 0.25 s window in which Move does not land it, so it falls past the
                        // ledge.
                        if (c.keys.keyDown && onLedge)
                        {
                            c.anim.SetAnimation("fly");
                            c.state = Characters.STATE_JUGGLING;
                            c.traj.Y = 0;
                            dropFrame = 0.25f;
                        }
                        else
                        {
                            // Any other jump, including down plus jump on solid ground, is a
                            // normal jump through JoyJump.
                            c.anim.SetAnimation("fly");
                            c.JoyJump();
                        }
                    }

                    // shield
                    if (c.keys.keyBlock)
                        c.anim.SetAnimation("shieldup");

                    // grab & hold
                    if (c.keys.keyGrab)
                        c.anim.SetAnimation("hang");

                    // forward dodge
                    if (c.keys.keyDodgeRight)
                    {
                        // Dodge keys also set facing: the right dodge faces right and the left
                        // dodge faces left. If both are held, the left one is applied last.
                        c.face = 1;
                        c.anim.SetAnimation("dodge");
                    }

                    // backward dodge
                    if (c.keys.keyDodgeLeft)
                    {
                        c.face = 0;
                        c.anim.SetAnimation("dodge");
                    }

                    // start death anim
                    if (c.hp < 0)
                        c.anim.SetAnimation("dying");

                    break;
                // dying: recover after a while
                case "dying":
                    {
                        // While dying, hp rises by one per second of frameTime. Once it passes 10
                        // the Character returns to idle, which also ends this branch.
                        c.hp += Game1.frameTime;
                        if (c.hp > 10)
                            c.anim.SetAnimation("idle");
                        break;
                    }
                // in the air
                // decide the direction character will
                // fly if we control in the air
                case "fly":
                // Shared air handling. A fly animation turns into drop once traj.Y is positive
                // (moving down); after that come steering, the single air jump and the air
                // attacks.
                case "drop":
                case "flip":
                    {
                        // don't turn while rising
                        if ((c.anim.animName == "fly") && (c.traj.Y > 0))
                            c.anim.SetAnimation("drop");

                        // Held run keys accelerate at 5500 units per second squared up to ±500. A
                        // speed already beyond 500 in that direction is left as it is.
                        if (c.keys.keyRightRun)
                        {
                            c.face = 1;
                            if (c.traj.X < 500)
                            {
                                c.traj.X += Game1.frameTime * 5500;
                                if (c.traj.X > 500)
                                    c.traj.X = 500;
                            }
                        }
                        if (c.keys.keyLeftRun)
                        {
                            c.face = 0;
                            if (c.traj.X > -500)
                            {
                                c.traj.X -= Game1.frameTime * 5500;
                                if (c.traj.X < -500)
                                    c.traj.X = -500;
                            }
                        }

                        //airjump
                        if (canFlip)
                        {
                            // One air jump per ground or wall contact, since canFlip is only set
                            // again on the ground or while wall sliding.
                            if (c.keys.keyJump)
                            {
                                canFlip = false;
                                c.anim.SetAnimation("flip");
                                c.JoyJump();
                            }
                        }

                        
                        // X attack
                        if (c.keys.keyAttack)
                            c.anim.SetAnimation("fatk");

                        // stone air shatter
                        if (c.keys.keyStrong)
                            c.anim.SetAnimation("fstrong");
                    }
                    break;
                // wallsliding
                case "wall":
                    {
                        // Wall slide: horizontal speed is held at 0 and falling speed is limited
                        // to 100 per second.
                        c.traj.X = 0;
                        if (c.traj.Y > 100)
                            c.traj.Y = 100;
                        canFlip = true; // can long-jump off of walls
                        if (c.keys.keyJump)
                        {
                            c.traj.Y = -800;
                            // The wall jump pushes away from the wall: face 1 gives (0.5 - 1) × 2
                            // × 800 = -800 and face 0 gives +800, together with an upward speed of
                            // 800.
                            c.traj.X = (0.5f - c.face) * 2.0f * 800;
                            c.anim.SetAnimation("wallflip");
                        }

                        // release if walking away
                        if (c.face == 1)
                        {
                            // Facing right, the slide ends when either probe 80 units to the right
                            // (50 above the feet, or at the feet) finds no wall, or when left is
                            // held. The Character then leaves at 500 away from the wall.
                            if (!CharCols.TestCol(c.loc + new Vector2(80, -50), true, false, false) ||
                                !CharCols.TestCol(c.loc + new Vector2(80, 0), true, false, false) ||
                                (c.keys.keyLeftRun))
                            {
                                c.anim.SetAnimation("fly");
                                c.traj.X = -500;
                            }
                        }
                        else
                        {
                            // Mirror of the check above: the empty block keeps the slide going
                            // only while both left probes hit and right is not held; anything else
                            // releases the Character at 500 to the right.
                            if (CharCols.TestCol(c.loc + new Vector2(-80, -50), true, false, false) &&
                                CharCols.TestCol(c.loc + new Vector2(-80, 0), true, false, false) &&
                                (!c.keys.keyRightRun))
                            {
                            }
                            else
                            {
                                c.anim.SetAnimation("fly");
                                c.traj.X = 500;
                            }
                        }
                        break;
                    }
                case "shield":
                case "shieldadv":
                case "shieldret":
                    {
                        // charging on the ground: no walking
                        if (!c.keys.keyBlock)
                        {
                            // Releasing block leaves the shield, and the break skips the stepping
                            // below for this frame.
                            c.anim.SetAnimation("shielddown");
                            break;
                        }

                        //make the float motion at advance and retreat status
                        float shieldStep = 0.0f;

                        //charging and turning
                        if (c.keys.keyRightRun)
                        {
                            // Advance when the held direction matches facing, retreat otherwise.
                            // Facing itself is never changed while shielding.
                            if (c.face == 1)
                                c.anim.SetAnimation("shieldadv");
                            else
                                c.anim.SetAnimation("shieldret");

                            shieldStep = 0.5f;
                        }
                        else if (c.keys.keyLeftRun)
                        {
                            if (c.face == 0)
                                c.anim.SetAnimation("shieldadv");
                            else
                                c.anim.SetAnimation("shieldret");

                            shieldStep = 0.5f;
                        }
                        else
                        {
                            c.anim.SetAnimation("shield");
                        }

                        // The sign starts at +0.5, flips for face 0 and flips again for retreat,
                        // so a retreat moves opposite to facing. Example: face 1 holding left
                        // gives shieldret and -0.5, a target speed of -200.
                        if (c.face == 0)
                            shieldStep *= -1;

                        if (c.anim.animName == "shieldret")
                            shieldStep *= -1;
                        
                        // Same fast easing as walking, toward ±200, or toward 0 when no direction
                        // is held.
                        c.traj.X += (shieldStep * 400 - c.traj.X) * Game1.frameTime * 50;


                        break;
                    }
                // Once upward speed falls below 200 (traj.Y above -200), the hit rise switches to
                // jmid.
                case "jhit":
                    {
                        // rising from hit!
                        if (c.traj.Y > -200)
                            c.anim.SetAnimation("jmid");

                        break;
                    }
                // movement for the neck arrow hang animation
                case "neckarrow":
                    {
                        // oldHang holds the value from before this frame, so the restart at 1.5
                        // seconds happens on exactly one frame.
                        float oldHang = hangFrame;
                        hangFrame += Game1.frameTime;
                        // Phases by hangFrame: below 1.1 a fixed -800 launch, from 1.1 to 1.5 free
                        // flight under the airborne branch's gravity, and after that a pull toward
                        // hangLoc.
                        if (hangFrame < 1.1f)
                        {
                            c.traj.X = 0;
                            c.traj.Y = -800;
                        }
                        else if (hangFrame < 1.5f)
                        {
                        }
                        else
                        {
                            // start gravity and controls
                            if (oldHang < 1.5f)
                                c.anim.SetAnimation("neckarrow", true);
                            c.traj.X = 0;
                            if (c.loc.Y > hangLoc.Y)
                            {
                                // While below the target, upward velocity grows by 100 × frameTime
                                // per unit of distance, capped at 1000 upward; above it only
                                // gravity acts. Example: 300 below at 1/60 s adds -500.
                                c.traj.Y += (hangLoc.Y - c.loc.Y) * Game1.frameTime * 100;
                                if (c.traj.Y < -1000)
                                    c.traj.Y = -1000;
                            }
                        }

                        // After 2 seconds a point circling hangLoc (20 across, 10 tall) is blended
                        // in. Its weight rises from 0 to 1 over five seconds and then stays at 1.
                        if (hangFrame > 2)
                        {
                            // holding at the end of big air in upper part of the screen
                            float f = (hangFrame - 2) / 5;
                            if (f > 1)
                                f = 1;

                            Vector2 hang = hangLoc + new Vector2((float)Math.Cos(hangFrame) * 20, (float)Math.Sin(hangFrame) * 10);
                            // At full weight, velocity becomes the offset to the circling point,
                            // which is covered in about one second before gravity is added.
                            c.traj += (hang - c.loc - c.traj) * f;
                        }

                        // Ethereal and airborne are reasserted every frame while this animation
                        // plays. CheckCharCols is therefore skipped, and the positive hangFrame
                        // keeps Move from landing the Character.
                        c.ethereal = true;
                        c.state = Characters.STATE_JUGGLING;
                        break;
                    }
            }

            // finally check for collisions with other Characters
            if (!c.ethereal)
                CheckCharCols();
        }

        // check for Character collisions against others
        private void CheckCharCols()
        {
            // if we're ethereal we can't collide with anything
            if (c.ethereal)
                return;

            // Each overlapping pair changes both velocities, so in a frame where both Characters
            // run Update the pair is pushed once from each side.
            for (int i = 0; i < CharMgr.character.Length; i++)
            {
                Character c2 = CharMgr.character[i];
                // Skips Characters that do not exist, this Character itself, grabbed Characters
                // and ethereal ones.
                if ((c2.exists) && (i != c.ID) &&
                    (c2.update.grabbedBy < 0) && (!c2.ethereal))
                {
                    // giants are not pushed around
                    if (MonsterCatalog.monster[c2.monsterIdx].giant)
                    {
                        for (int j = 0; j < c2.rects.total; j++)
                        {
                        }
                    }
                    // normal treatment
                    // everything that isn't a giant
                    else
                    {
                        // The overlap box is 200 wide (±100) and 280 tall (±140), centred on this
                        // Character.
                        Vector2 dist = c2.loc - c.loc;
                        float boxSize = 200;
                        float boxHeight = 140;

                        if ((dist.X < boxSize / 2) && (dist.X > -boxSize / 2) &&
                            (dist.Y > -boxHeight) && (dist.Y < boxHeight))
                        {
                            // Overlap depth from 0 to 1: it is 1 when the centres line up
                            // horizontally and 0 at 100 apart. Example: 25 apart gives 1 - 25/100
                            // = 0.75.
                            float dist2 = dist.X;
                            if (dist2 < 0) dist2 *= -1;
                            dist2 /= boxSize / 2;
                            dist2 = 1 - dist2;
                            // A zero horizontal offset takes the left-hand branch. Deep overlaps
                            // (closer than 50) also cancel any velocity that moves the two toward
                            // each other.
                            if (dist.X > 0)
                            {
                                // c2 on right
                                if (dist2 > 0.5f)
                                {
                                    if (c.traj.X > 0)
                                        c.traj.X = 0;
                                    if (c2.traj.X < 0)
                                        c2.traj.X = 0;
                                }
                                
                                // Equal and opposite push of up to 2000 units per second squared,
                                // scaled by depth.
                                c.traj.X -= dist2 * 2000 * Game1.frameTime;
                                c2.traj.X += dist2 * 2000 * Game1.frameTime;
                            }
                            // c2 on left
                            else
                            {
                                if (dist2 > 0.5f)
                                {
                                    if (c.traj.X < 0)
                                        c.traj.X = 0;
                                    if (c2.traj.X > 0)
                                        c2.traj.X = 0;
                                    
                                }
                                c.traj.X += dist2 * 2000 * Game1.frameTime;
                                c2.traj.X -= dist2 * 2000 * Game1.frameTime;
                            }
                        }
                    }
                }
            }
        }

        // apply friction
        private void ApplyFriction()
        {
            // Slows horizontal speed toward 0 at 1500 units per second squared from either side,
            // stopping at 0 without overshooting.
            if (c.traj.X > 0)
            {
                c.traj.X -= Game1.frameTime * 1500;
                if (c.traj.X < 0)
                    c.traj.X = 0;
            }

            if (c.traj.X < 0)
            {
                c.traj.X += Game1.frameTime * 1500;
                if (c.traj.X > 0)
                    c.traj.X = 0;
            }
        }

        /// <summary>
        /// Runs on the ground after Move and friction. It nudges idle or walking Characters back
        /// from an edge and hands over to Falloff when both sides are unsupported.
        /// </summary>
        private void CheckFalloff(Vector2 pLoc)
        {
            int groundCol = CharCols.GetGroundCol(c);
            switch (groundCol)
            {
                // On flat-type ground (none, full or ledge), a probe 30 units to either side, one
                // unit below the feet, that finds nothing marks an edge.
                case Map.COL_NONE: case Map.COL_FULL: case Map.COL_LEDGE:
                    {
                        if ((!CharCols.TestCol(c.loc + new Vector2(-30, 1), true, true, false)) ||
                             (!CharCols.TestCol(c.loc + new Vector2(30, 1), true, true, false)))
                        {
                            // push away from the edge
                            switch (c.anim.animName)
                            {
                                case "idle":
                                case "walk":
                                case "walkstart":
                                case "walkend":
                                    {
                                        // The push of 500 points away from the empty side; a
                                        // faster speed already going that way is kept.
                                        if ((!CharCols.TestCol(c.loc + new Vector2(-30, 1), true, true, false)) && (c.traj.X < 500))
                                            c.traj.X = 500;
                                        if ((!CharCols.TestCol(c.loc + new Vector2(30, 1), true, true, false)) && (c.traj.X > -500))
                                            c.traj.X = -500;
                                        break;
                                    }
                            }
                        }
                        break;
                    }
            }

            // big falloff on both sides
            if ((!CharCols.TestCol(c.loc + new Vector2(-20, 1), true, true, false)) &&
                (!CharCols.TestCol(c.loc + new Vector2(20, 1), true, true, false)))
            {
                // Narrower probes 20 units to each side both empty: the Character is off the edge,
                // so Falloff either launches it or puts it back.
                Falloff(pLoc);
            }
        }

        // move the Character
        private void Move(Vector2 pLoc, Vector2 move)
        {
            // SIDE_BOUND is the horizontal offset of the wall probes and TOP_BOUND the height
            // checked above the feet while rising.
            float SIDE_BOUND = 50; // horizontal bounding walls within each regular cube
            float TOP_BOUND = 80; // upper bound used for ceiling checks
            // Width of one cell column, used to detect when a step crosses into the next column.
            float CHUNK = Map.CELL_WIDTH; //: horizontal

            // all walking is done in steps to avoid skipping collisions
            float step = 16;

            // walk with x first (ground)
            if (move.X != 0)
            {
                int steps = 1;
                if ((move.X > step) || (move.X < -step))
                    steps = 1 + (int)((move.X > 0 ? move.X : -move.X) / step);
                if (steps < 1)
                    steps = 1;

                move.X /= steps;

                // move by small steps
                for (int i = 0; i < steps; i++)
                {
                    // Ground type before this step, compared later with the type after the step
                    // when a column boundary is crossed.
                    int lastCol = CharCols.GetGroundCol(c);

                    // move
                    c.loc.X += move.X;

                    // if wall in either direction, negate move
                    if ((move.X > 0) && (CharCols.TestCol(c.loc + new Vector2(SIDE_BOUND, -50), true, false, false)))
                    {
                        // move back to safety
                        c.loc.X = pLoc.X;
                        // X goes back to the frame-start value, which undoes earlier steps as
                        // well. The loop carries on, so any remaining steps move from there again.
                        WallCheck(move.X);
                    }
                    if ((move.X < 0) && (CharCols.TestCol(c.loc + new Vector2(-SIDE_BOUND, -50), true, false, false)))
                    {
                        // move back to safety
                        c.loc.X = pLoc.X;
                        WallCheck(move.X);
                    }

                    // Ground following only happens while grounded; an airborne horizontal move
                    // keeps its Y here.
                    if (c.state == Characters.STATE_ON_GROUND)
                    {
                        // test for on ground
                        int col = CharCols.GetGroundCol(c);

                        // if on boundary, nudge up into air for animation
                        bool skip = false;
                        // Crossing into another cell column snaps Y to a cell row edge of the
                        // frame-start Y. Moving right, a falling slope gives the lower edge and a
                        // rising one the upper edge; moving left swaps them. Example: pLoc.Y at
                        // 2.5 cell heights gives 3 or 2 × CELL_HEIGHT.
                        if ((int)(pLoc.X / CHUNK) != (int)(c.loc.X / CHUNK))
                        {
                            if (move.X > 0)
                            {
                                switch (lastCol)
                                {
                                    case Map.COL_FALL: case Map.COL_LEDGE_FALL:
                                        {
                                            c.loc.Y = (int)(pLoc.Y / Map.CELL_HEIGHT) * Map.CELL_HEIGHT + Map.CELL_HEIGHT;
                                            break;
                                        }
                                    case Map.COL_RISE: case Map.COL_LEDGE_RISE:
                                        {
                                            c.loc.Y = (int)(pLoc.Y / Map.CELL_HEIGHT) * Map.CELL_HEIGHT;
                                            break;
                                        }
                                    // Moving right from full or ledge ground into a rising cell
                                    // goes through Falloff and skips the GetMinY snap below. The
                                    // left-moving branch does the same with a falling cell.
                                    case Map.COL_FULL: case Map.COL_LEDGE:
                                        {
                                            switch (col)
                                            {
                                                case Map.COL_RISE: case Map.COL_LEDGE_RISE:
                                                    {
                                                        Falloff(pLoc);
                                                        skip = true;
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                switch (lastCol)
                                {
                                    case Map.COL_RISE: case Map.COL_LEDGE_RISE:
                                        {
                                            c.loc.Y = (int)(pLoc.Y / Map.CELL_HEIGHT) * Map.CELL_HEIGHT + Map.CELL_HEIGHT;
                                            break;
                                        }
                                    case Map.COL_FALL: case Map.COL_LEDGE_FALL:
                                        {
                                            c.loc.Y = (int)(pLoc.Y / Map.CELL_HEIGHT) * Map.CELL_HEIGHT;
                                            break;
                                        }
                                    case Map.COL_FULL: case Map.COL_LEDGE:
                                        {
                                            switch (col)
                                            {
                                                case Map.COL_FALL: case Map.COL_LEDGE_FALL:
                                                    {
                                                        Falloff(pLoc);
                                                        skip = true;
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                }
                            }
                        }

                        // Otherwise Y comes from GetMinY at the new position, which keeps the feet
                        // on the surface.
                        if (!skip)
                            c.loc.Y = CharCols.GetMinY(c.loc);
                    }
                }
            }

            // vertical movement while in the air
            if ((c.state == Characters.STATE_JUGGLING) && (move.Y != 0))
            {
                // Vertical motion is split into steps of at most 16 units in the same way as
                // horizontal motion.
                int steps = 1;
                if ((move.Y > step) || (move.Y < -step))
                    steps = 1 + (int)((move.Y > 0 ? move.Y : -move.Y) / step);
                if (steps < 1)
                    steps = 1;

                move.Y /= steps;

                // True when moving down; it is passed to the collision tests.
                bool falling = (c.traj.Y > 0);

                // move by small steps
                for (int j = 0; j < steps; j++)
                {
                    // move
                    c.loc.Y += move.Y;

                    // Landing is tested only while moving down and while neither the drop-through
                    // timer nor the hang timer is running.
                    if ((move.Y > 0) && (dropFrame <= 0) &&
                        (hangFrame <= 0))
                    {
                        // forceUp is true once this step has moved into a different cell row from
                        // the one at the frame start.
                        bool forceUp =
                            (((int)(pLoc.Y / Map.CELL_HEIGHT)) !=
                             ((int)(c.loc.Y / Map.CELL_HEIGHT)));

                        if (CharCols.TestCol(c.loc, falling, forceUp, false))
                        {
                            // On a hit, Land snaps Y to GetMinY. Sloped ground then takes its Y
                            // from GetLedgeY, and the step loop ends.
                            Land(true);
                            int col2 = CharCols.GetGroundCol(c);
                            switch (col2)
                            {
                                case Map.COL_NONE: case Map.COL_FULL: case Map.COL_SPIKES: case Map.COL_LEDGE:
                                    break;
                                case Map.COL_RISE: case Map.COL_FALL: case Map.COL_LEDGE_RISE: case Map.COL_LEDGE_FALL:
                                    {
                                        c.loc.Y = CharCols.GetLedgeY(c.loc, c.loc);
                                        break;
                                    }
                            }
                            break;
                        }
                        else if (CharCols.TestLedge(pLoc, c.loc, c))
                        {
                            // A ledge crossed between the frame-start and current positions lands
                            // the Character without Land adjusting Y.
                            Land(false);
                            break;
                        }
                    }
                    // rising
                    if (move.Y < 0)
                    {
                        // Rising checks two head probes 50 to each side and 80 above the feet. A
                        // hit restores the frame-start Y and stops vertical stepping, but upward
                        // traj is left unchanged.
                        if ((CharCols.TestCol
                                (c.loc + new Vector2(-SIDE_BOUND, -TOP_BOUND), falling, false, false)) ||
                            (CharCols.TestCol
                                (c.loc + new Vector2(SIDE_BOUND, -TOP_BOUND), falling, false, false)))
                        {
                            c.loc.Y = pLoc.Y; // emergency stop before wall stuckage
                            break;
                        }
                    }
                }
            }
        }

        // if traveling across the weird edge varients, may need special wall jumping
        private void WallCheck(float x)
        {
            // A wall grab needs a canWall monster that is airborne and not rising faster than 100,
            // moving into the wall with the matching run key held.
            if ((MonsterCatalog.monster[c.monsterIdx].canWall) &&
                 (c.state == Characters.STATE_JUGGLING) && (c.traj.Y > -100))
            {
                if ((x > 0) && (c.keys.keyRightRun))
                {
                    // Both probes 80 units ahead, at the feet and 50 above, must hit before the
                    // Character snaps onto the wall.
                    if (((CharCols.TestCol(c.loc + new Vector2(80, -50), true, false, true)) &&
                          (CharCols.TestCol(c.loc + new Vector2(80, 0), true, false, true))))
                    {
                        // X snaps to 50 units inside the right edge of the current cell column,
                        // and the Character faces the wall.
                        c.loc.X = ((int)(c.loc.X / Map.CELL_WIDTH)) * Map.CELL_WIDTH + Map.CELL_WIDTH - 50;
                        c.face = 1;
                        c.anim.SetAnimation("wall");
                    }
                }
                else if ((x < 0) && (c.keys.keyLeftRun))
                {
                    if (((CharCols.TestCol(c.loc + new Vector2(-80, -50), true, false, true)) &&
                          (CharCols.TestCol(c.loc + new Vector2(-80, 0), true, false, true))))
                    {
                        // X snaps to 50 units inside the left edge of the current cell column, and
                        // the Character faces the wall.
                        c.loc.X = ((int)(c.loc.X / Map.CELL_WIDTH)) * Map.CELL_WIDTH + 50;
                        c.face = 0;
                        c.anim.SetAnimation("wall");
                    }
                }
            }
        }

        // fall off the edge of an incline mid-walk
        private void Falloff(Vector2 pLoc)
        {
            // Running animations launch into the air with a slight upward speed of 10, the drop
            // animation and at least 200 horizontal speed in the current direction. A horizontal
            // speed of exactly 0 stays 0.
            switch (c.anim.animName)
            {
                // the running animations
                case "runstart":
                case "run":
                case "landrun":
                    {
                        c.state = Characters.STATE_JUGGLING;
                        c.traj.Y = -10;
                        c.anim.SetAnimation("fly");
                        c.anim.SetAnimation("drop");

                        // keep some horizontal speed
                        if ((c.traj.X < 0) && (c.traj.X > -200))
                            c.traj.X = -200;
                        if ((c.traj.X > 0) && (c.traj.X < 200))
                            c.traj.X = 200;

                        break;
                    }
                // other cases - set back to prev location
                default:
                    {
                        // Any other animation is put back at the frame-start position, which
                        // undoes the walk off the edge.
                        c.loc = pLoc;
                        break;
                    }
            }
        }

        // land from drop
        private void Land(bool setLoc)
        {
            // set loc position to ground
            if (setLoc)
                c.loc.Y = CharCols.GetMinY(c.loc);

            // dust
            for (int i = 0; i < 5; i++)
                Game1.pMan.AddParticle(PType.DUST, c.loc + Rand.GetRandomVec2(-50, 50, -10, 0),
                    Rand.GetRandomVec2(-50, 50, -300, 0),
                    Rand.GetRandomFloat(0.5f, 1), 0);

            // fstrong ends in fstrongland, hit reactions end in hitland with horizontal speed
            // halved, and anything else ends in land, or landrun if a run key is held.
            switch (c.anim.animName)
            {
                case "fstrong":
                    {
                        c.anim.SetAnimation("land");
                        c.anim.SetAnimation("fstrongland");
                        break;
                    }
                case "jhit": case "jmid": case "jfall": case "spin":
                    {
                        c.anim.SetAnimation("hitland");
                        c.traj.X /= 2;
                        break;
                    }
                default:
                    {
                        c.anim.SetAnimation("land");

                        if ((c.keys.keyLeftRun) || (c.keys.keyRightRun))
                            c.anim.SetAnimation("landrun");
                        break;
                    }
            }

            // Grounded from here on, so the next Update takes the ground branch, which also zeroes
            // any air juggle.
            c.state = Characters.STATE_ON_GROUND;

            // a dead clay pot shatters when it hits the ground
            if ("hitland" == c.anim.animName &&        // ground
                MonsterCatalog.monster[c.monsterIdx].defIdx == 7) //is clay pot (rock candy)
            {
                // Runs only for a hitland landing with hp at or below 0. It credits a kill to the
                // last hitter, plays the pottery sound, bursts 100 pieces (about 60% of them
                // glowing) and marks the Character as not existing.
                if (c.hp <= 0)
                {
                    // -1 means no attacker to credit.
                    if (c.lastHitBy > -1)
                        CharMgr.character[c.lastHitBy].kills++;

                    ProjectTower.audio.Sound.Play3DSound("pottery", c.loc);

                    Vector2 loc = c.loc + new Vector2(0, -30);

                    for (int i = 0; i < 100; i++)
                        Game1.pMan.AddParticle
                            (Rand.CoinToss(0.6f) ? PType.GLOW_PIECE : PType.PIECE,
                            loc,
                            Rand.GetRandomVec2(-1f, 1f, -1f, 1f) * new Vector2(1600, 2400),
                            Rand.GetRandomFloat(0.25f, 1) * (c.monsterIdx == MonsterCatalog.GUARD_3 ? 2 : 1),
                            0, c.monsterIdx, -1);


                    // explode/delete
                    c.exists = false;
                    // The burst sits at the screen position of the debris origin, 30 units above
                    // the feet.
                    draw.FXDraw.SetBurst(ScrollManager.GetScreenLoc(loc), 0.8f);
                }
            }
            
        }

        /// <summary>
        /// Pairs this Character with the nearest airborne, non-giant Character inside a 200-by-200
        /// box centred 150 units in front of it. Both are then sent toward points 60 units either
        /// side of their midpoint.
        /// </summary>
        internal void AirJuggle()
        {
            //the spot in front;
            Vector2 spot = c.loc + new Vector2(c.face - 0.5f, 0) * 300;
            
            // search for the nearest airborne Character within 100 of the spot
            int src = -1;
            // Squared distances are compared. Only a strictly smaller one replaces the current
            // pick, so a tie keeps the lower index.
            float foundDist = 0;
            for (int i = 0; i < CharMgr.character.Length; i++)
            {
                if (i != c.ID && CharMgr.character[i].exists && CharMgr.character[i].state == Characters.STATE_JUGGLING &&
                    !MonsterCatalog.monster[CharMgr.character[i].monsterIdx].giant)
                {
                    Vector2 dist = CharMgr.character[i].loc - spot;
                    if (dist.X > -100 && dist.X < 100 && dist.Y > -100 && dist.Y < 100)
                    {
                        float dist2 = dist.LengthSquared();
                        if (src == -1)
                        {
                            src = i;
                            foundDist = dist2;
                        }
                        else if (dist2 < foundDist)
                        {
                            src = i;
                            foundDist = dist2;
                        }
                    }
                }
            }

            // With no candidate, neither Character changes.
            if (src > -1)
            {
                Character c2 = CharMgr.character[src];
                // Example: this Character at X 100 and the other at X 300 give a centre of 200.
                // The other aims for 260 and this one for 140, so each keeps its side.
                Vector2 centre = (c2.loc + c.loc) / 2;
                float sizeX = 60;
                // place both on either side of the centre
                if (c2.loc.X > c.loc.X)
                {
                    c2.update.SetAirJuggle(centre + new Vector2(sizeX, 0));
                    SetAirJuggle(centre + new Vector2(-sizeX, 0));
                }
                else
                {
                    c2.update.SetAirJuggle(centre + new Vector2(-sizeX, 0));
                    SetAirJuggle(centre + new Vector2(sizeX, 0));
                }
            }
        }

        /// <summary>
        /// Starts a half-second pull toward vec, which the airborne branch of Update applies each
        /// frame.
        /// </summary>
        internal void SetAirJuggle(Vector2 vec)
        {
            airJuggleVec = vec;
            airJuggleFrame = 0.5f;
        }

        /// <summary>
        /// Ends the pull early. The target point stays stored until the next SetAirJuggle.
        /// </summary>
        internal void BreakAirJuggle()
        {
            airJuggleFrame = 0;
        }

    }
}
