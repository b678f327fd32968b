/*
 * Resolves attack particles against characters. CheckHit walks every character, keeps those the
 * attacker may strike, and tests each through CheckHitPoint. CheckHitPoint samples points along a
 * swing or near the particle and passes each to CheckPoint, which holds the body box plus any
 * giant's extra rectangles. For each character struck, CheckHit settles blocking, damage and
 * poise, voice sounds, hit animations, knockback and launch or grab effects. It also spawns effect
 * particles through AddArc, and returns whether anything was hit.
 */
using Microsoft.Xna.Framework;
using ProjArrow.character;
using ProjArrow.draw;
using ProjArrow.monsters;
using ProjectTower.audio;
using System;
using System.Linq;

namespace ProjArrow.particles.particles.hit
{
    public class HitManager
    {
        /// <summary>
        /// Selects the directional hit animation further down; HIT_NONE plays none.
        /// </summary>
        const int HIT_NONE = -1;
        const int HIT_SLASH_UP = 0;
        const int HIT_SLASH_DOWN = 1;

        static public void AddArc(Particle p, int type, int victim)
        {
            AddArc(p.loc, p.traj, p.rotation, p.owner, type, victim);
        }
        static public void AddArc(Vector2 loc, Vector2 traj, float rotation, int owner, int type, int victim)
        {
            // The spawned particle gets a non-negative X trajectory, and the side is passed
            // separately as face. When traj.X is 0 or less, face is 0 and X is negated.
            int face = (traj.X > 0 ? 1 : 0);
            int hit = Game1.pMan.AddParticle(PType.HIT, loc, new Vector2(face == 0 ? -traj.X : traj.X, traj.Y), 0, rotation, face, victim);

            // A negative index means no particle was created, so nothing is set. Otherwise the
            // particle's face field is overwritten with type, which callers pass as a sparkle or
            // blood kind.
            if (hit > -1)
                Game1.pMan.particle[hit].face = type;
        }
        static public bool CheckHit(Particle p)
        {
            bool hit = false;

            for (int i = 0; i < CharMgr.character.Length; i++)
            {
                Character c = CharMgr.character[i];

                // An attacker never hits itself or an ethereal or non-existent character.
                // Otherwise enemies can be hit by anyone, and an enemy attacker can hit any team,
                // other enemies included. Friendly attacks never hit friendlies.
                if (c.exists && i != p.owner && !c.ethereal && (c.team == Characters.ENEMY_TEAM || CharMgr.character[p.owner].team == Characters.ENEMY_TEAM))
                {
                    // The loop does not stop after a hit, so one particle can strike several
                    // characters in the same call.
                    if (CheckHitPoint(p, c))
                    {
                        // face is the side the attack travels toward: 1 for rightward. For the
                        // swinging projectiles listed next, it comes from the vertical direction
                        // instead, and a downward swing counts as 0.
                        int face = (p.traj.X > 0 ? 1 : 0);

                        // handle swinging projectiles
                        switch (p.type)
                        {
                            case PType.PROJECTILE:
                                switch (p.flags)
                                {
                                    case Projectile.PROJ_CHERRY_CLAW_UP:
                                    case Projectile.PROJ_CHERRY_CLAW_DOWN:
                                    case Projectile.PROJ_SWIRL_UP:
                                    case Projectile.PROJ_SWIRL_DOWN:
                                    case Projectile.PROJ_POMEGRANATE:
                                    case Projectile.PROJ_BLUEBERRY:
                                    case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                                        if (p.traj.Y > 0)
                                        {
                                            face = 0;
                                        }
                                        else
                                        {
                                            face = 1;
                                        }
                                        break;
                                }
                                break;
                        }

                        // Starts as HIT_SLASH_UP, so a hit that is not classified below plays
                        // the "hit" animation.
                        int hitFace = HIT_SLASH_UP;
                        // Every hit starts at 5 damage. Only the player-target minimum and the
                        // charge bonus below change it.
                        float damage = 5;
                        bool block = false;
                        bool staggering = false;
                        // Health before this hit, so that the death voice fires only on the hit
                        // that takes hp from above 0 to 0 or below.
                        float curHP = c.hp;


                        // block logic
                        if (c.keys.keyBlock && c.face == 1 - face && c.state == Characters.STATE_ON_GROUND)
                        {
                            // Blocking needs the block key, being on the ground, and facing
                            // opposite to face, that is, toward the incoming attack. This uses the
                            // target's facing from before it is turned below.
                            block = true;
                        }

                        // if the attacker is charged
                        if (CharMgr.character[p.owner].update.chargeVal > 0.5f)
                        {
                            // A charge above 0.5 cancels any block and replaces the directional
                            // hit animation with "stagger".
                            block = false;
                            staggering = true;
                        }

                        // can't block a pineapple sword
                        switch (p.type)
                        {
                            case PType.PROJECTILE:
                                switch (p.flags)
                                {
                                    case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                                        block = false;
                                        break;
                                }
                                break;
                        }

                        // Turns the target to face the attack. This comes after the block test,
                        // which needed the old facing.
                        c.face = (1 - face);

                        // handle responses to hit

                        // swing projectiles
                        switch(p.type){
                            case PType.PROJECTILE:
                                switch (p.flags)
                                {
                                    case Projectile.PROJ_CHERRY_CLAW_UP:
                                    case Projectile.PROJ_CHERRY_CLAW_DOWN:
                                    case Projectile.PROJ_SWIRL_UP:
                                    case Projectile.PROJ_SWIRL_DOWN:
                                    case Projectile.PROJ_POMEGRANATE:
                                    case Projectile.PROJ_BLUEBERRY:

                                        // Blocked swings spawn a sparkle arc; others spawn the
                                        // target monster's blood type. Only blueberry, pomegranate
                                        // and swirl-down add a screen burst, and only when not
                                        // blocked.
                                        if (block)
                                        {
                                            AddArc(p, PType.HIT_SPARKLE_2, c.ID);
                                        }
                                        else
                                        {
                                            AddArc(p, MonsterCatalog.monster[c.monsterIdx].bloodType, c.ID);
                                        }

                                        if (p.flags == Projectile.PROJ_BLUEBERRY && !block)
                                        {
                                            FXDraw.SetBurst(ScrollManager.GetScreenLoc(p.loc), 0.6f);
                                        }
                                        if (p.flags == Projectile.PROJ_POMEGRANATE && !block)
                                        {
                                            FXDraw.SetBurst(ScrollManager.GetScreenLoc(p.loc), 0.6f);
                                        }
                                        if (p.flags == Projectile.PROJ_SWIRL_DOWN && !block)
                                        {
                                            FXDraw.SetBurst(ScrollManager.GetScreenLoc(p.loc), 0.6f);
                                        }

                                        // Picks the animation from the swing's vertical direction
                                        // and the particle's face. Downward with face 1 gives
                                        // SLASH_UP, and upward with face 0 also gives SLASH_UP.
                                        // The other two pairings give SLASH_DOWN.
                                        if (p.traj.Y > 0)
                                        {
                                            if (p.face == 1)
                                            {
                                                hitFace = HIT_SLASH_UP;
                                            }
                                            else
                                            {
                                                hitFace = HIT_SLASH_DOWN;
                                            }
                                        }
                                        else
                                        {
                                            if (p.face == 0)
                                            {
                                                hitFace = HIT_SLASH_UP;
                                            }
                                            else
                                            {
                                                hitFace = HIT_SLASH_DOWN;
                                            }
                                        }
                                        damage = 5;
                                        break;
                                    case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                                        // The pineapple sword spawns no arc and plays no
                                        // directional animation, since the grab below supplies the
                                        // animation.
                                        hitFace = HIT_NONE;
                                        break;
                                }
                                break;
                        }

                        if (block)
                        {
                            c.anim.SetAnimation("block", true);
                            // Knockback of 250 away from the direction the target now faces. With
                            // face 1, (1 - 0.5) × -500 gives -250; with face 0 it gives +250. The
                            // unblocked branch uses the same push.
                            c.traj.X += (c.face - 0.5f) * -500;
                        }
                        else
                        {

                            // cap damage on coop mode
                            if (c.monsterIdx == MonsterCatalog.ARROWHEAD && damage < 20)
                                damage = 20;

                            // charged attacks add damage
                            if (CharMgr.character[p.owner].update.chargeVal > 0.5f)
                                damage += 15 * CharMgr.character[p.owner].update.chargeVal;

                            // Hp and poise drop by the same amount: 5, or at least 20 when
                            // the target is a player, plus the charge bonus.
                            c.hp -= damage;
                            // With a charge of 0.8, a player target takes 20 + 15 × 0.8 = 32 to
                            // both hp and poise. Poise is checked only after this subtraction.
                            c.poise -= damage;
                            c.lastHitBy = p.owner;

                            // monster death sounds
                            if (c.hp <= 0 && curHP > 0)
                            {
                                // A character already at or below 0 hp before this hit falls to
                                // the pain-sound branch instead.
                                switch (c.monsterIdx)
                                {
                                    case MonsterCatalog.GUARD:
                                    case MonsterCatalog.GUARD_4:
                                    case MonsterCatalog.GUARD_2:
                                        Sound.Play3DVox("candydie", c.loc);
                                        break;
                                    case MonsterCatalog.GUARD_3:
                                        Sound.Play3DVox("bigcandydie", c.loc);
                                        break;
                                    case MonsterCatalog.ARROWHEAD:
                                        // keyIdx selects one of four voice sets, and any other
                                        // value plays no sound. The same pattern is used for pain
                                        // sounds below.
                                        switch (c.keyIdx)
                                        {
                                            case 0:
                                                Sound.Play3DVox("appledie", c.loc);
                                                break;
                                            case 1:
                                                Sound.Play3DVox("bananadie", c.loc);
                                                break;
                                            case 2:
                                                Sound.Play3DVox("orangedie", c.loc);
                                                break;
                                            case 3:
                                                Sound.Play3DVox("grapesdie", c.loc);
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // monster pain sounds

                                switch (c.monsterIdx)
                                {
                                    case MonsterCatalog.GUARD:
                                    case MonsterCatalog.GUARD_4:
                                    case MonsterCatalog.GUARD_2:
                                        // Candy enemies voice pain on about one hit in five. Players
                                        // voice every hit.
                                        if (Rand.CoinToss(0.2f))
                                        {
                                            Sound.Play3DVox("candyhit", c.loc);
                                        }
                                        break;
                                    case MonsterCatalog.GUARD_3:
                                        // The larger guard type shares the same one-in-five chance
                                        // for its pain voice.
                                        if (Rand.CoinToss(0.2f))
                                        {
                                            Sound.Play3DVox("bigcandyhit", c.loc);
                                        }
                                        break;
                                    case MonsterCatalog.ARROWHEAD:
                                        switch(c.keyIdx)
                                        {
                                            case 0:
                                                Sound.Play3DVox("applehit", c.loc);
                                                break;
                                            case 1:
                                                Sound.Play3DVox("bananahit", c.loc);
                                                break;
                                            case 2:
                                                Sound.Play3DVox("orangehit", c.loc);
                                                break;
                                            case 3:
                                                Sound.Play3DVox("grapehit", c.loc);
                                                break;
                                        }
                                        break;
                                }
                            }


                            bool poised = false;
                            // A target counts as poised only if it has a poise pool and poise is
                            // still above 0 after this hit. Poised targets skip the hit and dhit
                            // animations and the blueberry, pomegranate and swirl launches, but
                            // still get knockback and the hit sound.
                            if (c.maxPoise > 0 && c.poise > 0)
                            {
                                poised = true;
                            }

                            c.traj.X += (c.face - 0.5f) * -500;

                            if (staggering)
                            {
                                // Stagger also skips the hit sound and the juggle handling below,
                                // because both sit in the else branch.
                                c.anim.SetAnimation("stagger", true);
                            }
                            else
                            {
                                // directional hit animations
                                switch (hitFace)
                                {
                                    case HIT_SLASH_UP:
                                        if (poised == false)
                                        {
                                            c.anim.SetAnimation("hit", true);
                                        }
                                        break;
                                    case HIT_SLASH_DOWN:
                                        if (poised == false)
                                        {
                                            c.anim.SetAnimation("dhit", true);
                                        }
                                        break;
                                    case HIT_NONE:
                                        break;
                                    default:
                                        if (poised == false)
                                        {
                                            if (Rand.CoinToss(0.5f))
                                            {
                                                c.anim.SetAnimation("hit", true);
                                            }
                                            else
                                            {
                                                c.anim.SetAnimation("dhit", true);
                                            }
                                        }
                                        break;
                                }

                                Sound.Play3DSound("hit", p.loc);

                                // A target already in the air switches to "jhit", overriding the
                                // directional animation. If the attacker is also juggling, its own
                                // air juggle is continued.
                                if (c.state == Characters.STATE_JUGGLING)
                                {
                                    c.anim.SetAnimation("jhit");
                                    if (CharMgr.character[p.owner].state == Characters.STATE_JUGGLING)
                                    {
                                        CharMgr.character[p.owner].update.AirJuggle();
                                    }
                                }
                            }

                            // big tanks are only launched once dead
                            bool bigTank = c.monsterIdx == MonsterCatalog.GUARD_3;

                            // GUARD_3 gets launch and grab effects only once its hp is 0 or below;
                            // every other monster gets them on any unblocked hit.
                            if (!bigTank || c.hp <= 0)
                            {
                                switch (p.type)
                                {
                                    case PType.PROJECTILE:
                                        switch (p.flags)
                                        {
                                            // Links grabber and grabbed both ways: the attacker
                                            // records the victim's ID and the victim records the
                                            // attacker's index. This is not gated by poise.
                                            case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                                                c.anim.SetAnimation("jgrabbed");
                                                CharMgr.character[p.owner].anim.SetAnimation("hangexe");
                                                CharMgr.character[p.owner].update.grabbing = c.ID;
                                                c.update.grabbedBy = p.owner;
                                                break;

                                            // Throws the target up at 400 and 1000 away from its
                                            // facing. With face 1, the X speed is 0.5 × -2000 =
                                            // -1000. Both sides' air juggles are broken first.
                                            case Projectile.PROJ_BLUEBERRY:
                                                c.update.BreakAirJuggle();
                                                CharMgr.character[p.owner].update.BreakAirJuggle();
                                                if (!poised)
                                                {
                                                    c.anim.SetAnimation("spin");
                                                    c.traj.Y = -400;
                                                    c.state = Characters.STATE_JUGGLING;
                                                    c.traj.X = (c.face - 0.5f) * -2000;
                                                }
                                                break;
                                            // Slams the target downward at 800, since positive Y
                                            // is down here, with only a 10-unit sideways drift.
                                            case Projectile.PROJ_POMEGRANATE:
                                                c.update.BreakAirJuggle();
                                                CharMgr.character[p.owner].update.BreakAirJuggle();
                                                if (!poised)
                                                {
                                                    c.anim.SetAnimation("jfall");
                                                    c.traj.Y = 800;
                                                    c.state = Characters.STATE_JUGGLING;
                                                    c.traj.X = (c.face - 0.5f) * -20;
                                                }
                                                break;
                                            // Launches the target high at 950 upward, with a
                                            // 100-unit push away from its facing.
                                            case Projectile.PROJ_SWIRL_DOWN:
                                                c.update.BreakAirJuggle();
                                                CharMgr.character[p.owner].update.BreakAirJuggle();
                                                if (!poised)
                                                {
                                                    c.anim.SetAnimation("jhit");
                                                    c.traj.Y = -950;
                                                    c.state = Characters.STATE_JUGGLING;
                                                    c.traj.X = (c.face - 0.5f) * -200;
                                                }
                                                break;
                                        }
                                        break;
                                }

                                if (bigTank)
                                {
                                    // big tanks don't fly high when juggled
                                    if (c.state == Characters.STATE_JUGGLING && c.traj.Y < -500)
                                    {
                                        // Caps upward speed at 500 for GUARD_3, so a swirl's -950
                                        // becomes -500 while a blueberry's -400 is left alone.
                                        c.traj.Y = -500;
                                    }
                                }
                            }


                            // launch dead players
                            if (c.monsterIdx == MonsterCatalog.ARROWHEAD && c.hp <= 0)
                            {
                                // A dead player is always launched, even if poised: 450 up
                                // and ±200 away from its facing. This replaces any earlier
                                // velocity from this hit.
                                c.anim.SetAnimation("jhit");
                                // This step runs last, so for a dead player it overrides any grab
                                // animation or launch velocity set above for the same hit.
                                c.traj.Y = -450;
                                c.state = Characters.STATE_JUGGLING;
                                c.traj.X = (c.face - 0.5f) * -400;

                            }
                        }

                        // A blocked hit also counts, so the caller sees true whenever any
                        // character was touched.
                        hit = true;
                    }
                }
            }
            return hit;
        }

        static bool CheckHitPoint(Particle p, Character c)
        {
            // Default body box is 100 wide and 140 tall above the ground point. GUARD_3 is 240
            // tall and GUARD_2 is 180 tall. The width never changes.
            float w = 100;
            float h = 140;

            // tank
            if (c.monsterIdx == MonsterCatalog.GUARD_3)
            {
                h = 240;
            }

            // fastie
            if (c.monsterIdx == MonsterCatalog.GUARD_2)
            {
                h = 180;
            }

            // offsets from ground base
            Vector2 l = (p.loc);

            // swing projectiles
            switch (p.type)
            {
                case PType.PROJECTILE:
                    switch (p.flags)
                    {
                        case Projectile.PROJ_CHERRY_CLAW_UP:
                        case Projectile.PROJ_CHERRY_CLAW_DOWN:
                        case Projectile.PROJ_SWIRL_UP:
                        case Projectile.PROJ_SWIRL_DOWN:
                        case Projectile.PROJ_POMEGRANATE:
                        case Projectile.PROJ_BLUEBERRY:

                            // Swing tip is 120 times the trajectory components, scaled by the
                            // cosine and sine of the rotation. The rotation is negated when face
                            // is 0, which mirrors the arc.
                            Vector2 end = l + new Vector2((float)Math.Cos(p.rotation * (p.face == 0 ? -1 : 1)) * p.traj.X, (float)Math.Sin(p.rotation * (p.face == 0 ? -1 : 1)) * p.traj.Y) * 120;
                            // The swing is traced from a point 50 units above the attacker's
                            // ground location.
                            Vector2 start = CharMgr.character[p.owner].loc + new Vector2(0, -50);

                            float dist = (end.X > start.X ? end.X - start.X : start.X - end.X);
                            // One sample roughly every 50 units of horizontal reach, at least 1,
                            // and the loop includes both ends. A reach of 130 gives 2 intervals,
                            // sampled at 0, 0.5 and 1 of the way. A miss falls through to the
                            // point checks below.
                            int points = (int)(dist / 50);
                            if (points < 1)
                                points = 1;
                            for (int i = 0; i <= points; i++)
                            {
                                if (CheckPoint(start + ((end - start) * (i / (float)points)), c, w, h))
                                {
                                    return true;
                                }
                            }

                            break;
                        case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                            if (CheckPoint(l, c, w, h))
                            {
                                return true;
                            }

                            // Moves the test point 50 units in the owner's facing direction: 100 ×
                            // (face - 0.5) gives ±50. The shifted point and its midpoint are then
                            // tested below.
                            l += new Vector2(100 * (CharMgr.character[p.owner].face - 0.5f), 0);

                            break;
                    }
                    break;
            }



            // Other particles are tested at their own location and then halfway between that point
            // and the attacker's chest point. This catches targets standing between the two.
            if (CheckPoint(l, c, w, h))
            {
                return true;
            }

            // check with attacker's loc
            l = ((l + (CharMgr.character[p.owner].loc + new Vector2(0, -50))) / 2);
            if (CheckPoint(l, c, w, h))
            {
                return true;
            }

            return false;
        }

        static bool CheckPoint(Vector2 loc, Character c, float width, float height)
        {
            // Adds 30 units of headroom above the height passed in, so the default box runs from
            // 170 above the character's location down to 60 below it. All edges are exclusive.
            float cHat = 30;

            if (loc.X > c.loc.X - width / 2 &&
                loc.X < c.loc.X + width / 2 &&
                loc.Y < c.loc.Y + 60 &&
                loc.Y > c.loc.Y - height - cHat)
            {
                return true;
            }

            // Giants are also tested against the first rects.total entries of their rectangles,
            // again with exclusive edges.
            if (MonsterCatalog.monster[c.monsterIdx].giant)
            {
                for (int i = 0; i < c.rects.total; i++)
                {
                    if (loc.X > c.rects.rect[i].X &&
                    loc.Y > c.rects.rect[i].Y &&
                    loc.X < c.rects.rect[i].Right &&
                    loc.Y < c.rects.rect[i].Bottom)
                    {
                        return true;
                    }
                }

            }

            return false;
        }


    }
}
