/*
 * Turns trigger markers embedded in a character's animation frame into game effects. UpdateTrigs
 * finds the frame through the monster catalog and the CharDef list, and treats each part whose idx
 * is 1000 or more as a trigger numbered idx minus 1000. It places each trigger relative to loc,
 * with scale and facing applied. Depending on the number it then spawns hit arcs, particles,
 * voices, screen shakes and bursts. In a separate lookup mode it fires nothing and only records
 * where trigger 7 sits, keeping that offset in grabbedOrig between calls.
 */
using Microsoft.Xna.Framework;

using xCharEdit.Character;

using ProjArrow.monsters;
using ProjArrow.monsters.monster;
using ProjArrow.character.def;
using ProjArrow.particles.particles.hit;
using ProjArrow.draw;
using ProjArrow.particles;

namespace ProjArrow.character
{
    public class CharTrigs
    {
        /// <summary>
        /// Offset of trigger 7 from loc. Only a call with findGrabbedOrig set writes it, so a frame
        /// without trigger 7 leaves the previous value, which starts at zero.
        /// </summary>
        public Vector2 grabbedOrig = new Vector2();

        /// <summary>
        /// Per-frame form with continuous and findGrabbedOrig both false, so every trigger fires
        /// its effect.
        /// </summary>
        public void UpdateTrigs(Vector2 loc, float scale, int face, int frameIdx, Character c, int ID)
        {
            UpdateTrigs(loc, scale, face, frameIdx, c, ID, false, false);
        }

        /// <summary>
        /// monsterIdx picks a catalog entry, its defIdx picks the CharDef, and frameIdx picks the
        /// frame, so all three must be in range. continuous limits firing to triggers 6 and 14, and
        /// findGrabbedOrig turns the call into a position lookup.
        /// </summary>
        public void UpdateTrigs(Vector2 loc, float scale, int face, int frameIdx, Character c, int ID, bool continuous, bool findGrabbedOrig)
        {
            CharDef charDef = CharDefMgr.charDefList[MonsterCatalog.monster[c.monsterIdx].defIdx];
            Frame frame = charDef.GetFrame(frameIdx);
            for (int i = 0; i < frame.parts; i++)
            {
                Part part = frame.GetPart(i);
                bool doIt = true; // throttle autorepeatingness
                if (continuous)
                {
                    doIt = false;
                    // This switch runs for every part, but its result is only read after the
                    // trigger check below. Trigger 6 passes the filter but has no case in the
                    // effect switch, so in continuous mode only trigger 14 produces output.
                    switch(part.idx - 1000)
                    {
                        case 6:
                        case 14:
                            doIt = true;
                            break;
                    }
                }
                // Parts with idx below 1000 are skipped, and 1000 or more encodes a trigger, so
                // part idx 1014 is trigger 14.
                if (part.idx < 1000)
                {
                    continue; // not a trigger
                }
                if (doIt)
                {

                    float prtRotation = part.rotation;

                    // position particles
                    Vector2 particleLoc = new Vector2(part.location.X * scale, part.location.Y * scale) + loc;
                    Vector2 prtScaling = part.scaling * scale;
                    // mirror when facing the other way
                    if (face == (int)PART_FACE.LEFT)
                    {
                        prtRotation = -prtRotation;
                        particleLoc.X = particleLoc.X - (part.location.X * scale) * 2;
                    }
                    // True when the flip agrees with the facing (right with positive, left with
                    // negative). It sets the sign of the X size given to the arc and the
                    // projectile.
                    bool flipMatchesFace = false;
                    if (face == (int)PART_FACE.RIGHT && part.flip == (int)PART_FLIP.POSITIVE)
                    {
                        flipMatchesFace = true;
                    }
                    if (face == (int)PART_FACE.LEFT && part.flip == (int)PART_FLIP.NEGATIVE)
                    {
                        flipMatchesFace = true;
                    }
                    int partIdx = part.idx - 1000; // zero based trigger index

                    // Direction from facing and the mirrored rotation, stretched by the X scale;
                    // the dust and burst triggers use it as velocity.
                    Vector2 prtTraj = Game1.pMan.GetTrajFromFaceRot(face, prtRotation) * prtScaling.X;
                    // Lookup mode records trigger 7's offset and skips the effects of every
                    // trigger. If continuous is also set, trigger 7 is filtered out earlier, so
                    // nothing is recorded.
                    if (findGrabbedOrig)
                    {
                        if (partIdx == 7)
                        {
                            grabbedOrig = particleLoc - loc;
                        }
                        continue;
                    }

                    // Triggers 0 to 5 are attacks, numbered as the Projectile kinds they fire: a hit
                    // arc, an effect particle tagged with the trigger index, and a voice. Trigger 15
                    // gets the particle and voice but no arc. A positive chargeVal also shakes the
                    // screen by that amount.
                    switch (partIdx)
                    {
                        case Projectile.PROJ_CHERRY_CLAW_UP:
                        case Projectile.PROJ_CHERRY_CLAW_DOWN:
                        case Projectile.PROJ_SWIRL_UP:
                        case Projectile.PROJ_SWIRL_DOWN:
                        case Projectile.PROJ_POMEGRANATE:
                        case Projectile.PROJ_BLUEBERRY:
                        case Projectile.PROJ_PINEAPPLE_SWORD_UP:
                            {

                                // The character's charge value is used as the quake strength, and
                                // zero or below skips the shake.
                                if (c.update.chargeVal > 0)
                                {
                                    QuakeManager.SetQuake(c.update.chargeVal);
                                }
                                switch (partIdx)
                                {
                                    case Projectile.PROJ_CHERRY_CLAW_UP:
                                    case Projectile.PROJ_CHERRY_CLAW_DOWN:
                                    case Projectile.PROJ_SWIRL_UP:
                                    case Projectile.PROJ_SWIRL_DOWN:
                                    case Projectile.PROJ_POMEGRANATE:
                                    case Projectile.PROJ_BLUEBERRY:
                                        // X takes its sign from flipMatchesFace, Y is positive
                                        // only when facing right, and both are halved. For
                                        // prtScaling (2, 1) facing left on a negative-flip part, X
                                        // stays 2 and Y becomes -1, giving (1, -0.5). The arc and
                                        // the particle both use the unmirrored part.rotation.
                                        HitManager.AddArc(particleLoc, new Vector2(flipMatchesFace ? prtScaling.X : -prtScaling.X, face == (int)PART_FACE.RIGHT ? prtScaling.Y : -prtScaling.Y) * .5f, part.rotation, c.ID, Monster.BLOOD_SWOOSH, c.ID);
                                        break;
                                }
                                // The trigger number is passed as the particle's kind argument, so
                                // each case label here spawns a different projectile from the same
                                // call.
                                Game1.pMan.AddParticle(PType.PROJECTILE, particleLoc, new Vector2(flipMatchesFace ? prtScaling.X : -prtScaling.X, face == (int)PART_FACE.RIGHT ? prtScaling.Y : -prtScaling.Y) * .5f, 0, part.rotation, partIdx, c.ID);
                                // Voice by monster type. The players pick by keyIdx 0 to 3, and
                                // other types play nothing.
                                switch (c.monsterIdx)
                                {
                                    // Three guard types share one clip and GUARD_3 has its own.
                                    // Voices play at c.loc, not at the trigger point.
                                    case MonsterCatalog.GUARD:
                                    case MonsterCatalog.GUARD_2:
                                    case MonsterCatalog.GUARD_4:
                                        ProjectTower.audio.Sound.Play3DVox("candyattack", c.loc);
                                        break;
                                    case MonsterCatalog.GUARD_3:
                                        ProjectTower.audio.Sound.Play3DVox("bigcandyattack", c.loc);
                                        break;
                                    case MonsterCatalog.ARROWHEAD:
                                        switch (c.keyIdx)
                                        {
                                            case 0:
                                                ProjectTower.audio.Sound.Play3DVox("appleattack", c.loc);
                                                break;
                                            case 1:
                                                ProjectTower.audio.Sound.Play3DVox("bananaattack", c.loc);
                                                break;
                                            case 2:
                                                ProjectTower.audio.Sound.Play3DVox("orangeattack", c.loc);
                                                break;
                                            case 3:
                                                ProjectTower.audio.Sound.Play3DVox("grapeattack", c.loc);
                                                break;

                                        }
                                        break;
                                }
                                break;
                            }
                        case 11:
                            // One dust puff along the trajectory, nudged up to 50 units per axis
                            // and sized 0.5 to 1.
                            Game1.pMan.AddParticle(PType.DUST, particleLoc, prtTraj + Rand.GetRandomVec2(-50, 50, -50, 50), Rand.GetRandomFloat(.5f, 1f), 0, 0, c.ID);
                            break;
                        case 14:
                            {
                                // hangFrame is capped at 5 and its inverse goes to CoinToss: 1
                                // passes 1, 4 passes 0.25, and 5 or more passes 0.2. The extra
                                // kind-4 particle only follows while the capped value is below
                                // 1.5, so hangFrame 1 gets both emissions and 2 or more gets only
                                // the chance-based one.
                                float val = c.update.hangFrame;
                                if (val > 5)
                                {
                                    val = 5;
                                }
                                if (Rand.CoinToss(1 / val))
                                {
                                    Game1.pMan.AddParticle(PType.SPURT, particleLoc, Rand.GetRandomVec2(-5, 5, 0, 300), Rand.GetRandomFloat(.1f, 1f), 0, 0, c.ID);
                                }
                                if (val >= 1.5f)
                                {
                                    break;
                                }
                                Game1.pMan.AddParticle(4, particleLoc, Rand.GetRandomVec2(-5, 5, 0, 300), Rand.GetRandomFloat(.1f, 1.2f), 0, 0, c.ID);
                            }
                            break;
                        case 18:
                            // One size-4 puff, then four puffs scattered within 50 units at one to
                            // three times the speed, then a light burst and a 0.2 quake.
                            Game1.pMan.AddParticle(PType.DUST, particleLoc, prtTraj, 4, 0, 0, c.ID);
                            for (int j = 0; j < 4; j++)
                            {
                                Game1.pMan.AddParticle(PType.DUST, particleLoc + Rand.GetRandomVec2(-50, 50, -50, 50), prtTraj * Rand.GetRandomFloat(1, 3), Rand.GetRandomFloat(2, 4), 0, 0, c.ID);
                            }
                            FXDraw.SetBurst(ScrollManager.GetScreenLoc(particleLoc), .1f);
                            QuakeManager.SetQuake(.2f);
                            break;
                        case 17:
                            // Six kind-10 particles with X velocity within ±800 and Y between
                            // -2400 and 0, then a strong burst and a 0.3 quake.
                            for (int j = 0; j < 6; j++)
                            {
                                Game1.pMan.AddParticle(10, particleLoc, Rand.GetRandomVec2(-800, 800, -2400, 0), 2, 0, 0, c.ID);
                            }
                            FXDraw.SetBurst(ScrollManager.GetScreenLoc(particleLoc), .9f);
                            QuakeManager.SetQuake(.3f);
                            break;
                        case 19:
                            // One kind-14 and 24 kind-15 particles jittered within 20 units, all
                            // moving at ten times the trajectory with Y negated.
                            Game1.pMan.AddParticle(14, particleLoc, prtTraj * 10 * new Vector2(1, -1), 0, 0, 0, c.ID);
                            for (int j = 0; j < 24; j++)
                            {
                                Game1.pMan.AddParticle(15, particleLoc + Rand.GetRandomVec2(-20, 20, -20, 20), prtTraj * 10 * new Vector2(1, -1), 0, 0, 0, c.ID);
                            }
                            break;
                    }
                }
            }
        }
    }
}
