/*
 * Draws a character as a set of sprite parts taken from the CharDef that its MonsterCatalog entry
 * points to. Draw(loc, scale) resolves the current keyframe's frame, and also the next keyframe's
 * frame when that key is marked lerp, then hands both to the part-level Draw. The part-level Draw
 * places, mirrors and optionally interpolates each part, draws sprite parts from the monster's
 * texture and passes trigger parts (idx 1000 and up) to DrawTrig. DrawTrig can redraw a grabbed
 * character recursively, and c.update.grabbing is cleared after any pass in which no arm trigger
 * drew that character.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using xCharEdit.Character;
using ProjArrow.character.def;
using ProjArrow.monsters;
using ProjectTower.texturesheet;

namespace ProjArrow.character
{
    public class CharDraw
    {
        public const int GOOBONES = 0;
        public const int BLACKBONES = 1;

        /// <summary>
        /// Character whose state, animation, facing and monster index are read on every draw, and
        /// whose grab target is read and updated.
        /// </summary>
        private Character c;

        private float hpDraw;

        public int bones;
        public Vector2 motionBlur;

        private Vector2 pDrawLoc;

        public CharDraw(Character c)
        {
            this.c = c;
        }

        public void Draw(Vector2 loc, float scale)
        {
            // A dead character first gets cell 0 of texture sheet 1, squashed to 1.2 by 0.4 at far
            // depth, before its parts are drawn.
            if (c.state == (int)CHAR_STATE.DEAD)
            {
                Textures.tex[1].Draw(loc, 0, new Vector2(1.2f, 0.4f)*ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR], 0.0f, 0.0f, 0.0f, 0.0f, 0.5f);
            }

            CharDef charDef = CharDefMgr.charDefList[MonsterCatalog.monster[c.monsterIdx].defIdx];

            int frameIdx = 0;
            if (charDef.GetAnimation(c.anim.anim).GetKeyFrame(c.anim.key).lerp)
            {
                frameIdx = charDef.GetAnimation(c.anim.anim).GetKeyFrame(c.anim.key).frameRef;
                if (frameIdx < 0) frameIdx = 0;
                // When the following keyframe has a duration of 0 or less, interpolation wraps
                // back toward key 0. For example, with keys 0 to 3 and key 4 unused, key 3 blends
                // toward key 0.
                int nextIndex = c.anim.key + 1;
                if (charDef.GetAnimation(c.anim.anim).GetKeyFrame(nextIndex).duration <= 0)
                    nextIndex = 0;
                Draw(charDef, loc, 1 - c.face, scale, frameIdx, charDef.GetAnimation(c.anim.anim).GetKeyFrame(nextIndex).frameRef);
                return;
            }
            frameIdx = charDef.GetAnimation(c.anim.anim).GetKeyFrame(c.anim.key).frameRef;
            if (frameIdx < 0) frameIdx = 0;
            // Passing -1 as the next frame index turns off interpolation in the part-level Draw.
            Draw(charDef, loc, 1-c.face, scale, frameIdx, -1);
        }

        /// <summary>
        /// Draws every used part of frame frameIdx. When nextIdx is not -1, parts that
        /// Frame.CanLerp allows are blended toward the same part slot in frame nextIdx by the
        /// progress through the current keyframe.
        /// </summary>
        public void Draw(CharDef cDef, Vector2 loc, int face, float scale, int frameIdx, int nextIdx)
        {
            Rectangle dRect = new Rectangle();
            Vector2 origin = new Vector2();
            if (cDef == null) return;

            Frame frame = cDef.GetFrame(frameIdx);

            bool grabbed = false;
            for (int p = 0; p < frame.GetPartArray().Length; p++)
            {
                Part part = frame.GetPart(p);
                // Parts with a negative idx are empty slots and are skipped.
                if (part.idx > -1)
                {
                    float rot = part.rotation;

                    // NaN coordinates are written back into the part as 0, so the frame data
                    // itself is changed and not only this draw.
                    if (float.IsNaN(part.location.X))
                        part.location.X = 0.0f;
                    if (float.IsNaN(part.location.Y))
                        part.location.Y = 0.0f;

                    Vector2 partLoc = part.location * scale + loc;
                    Vector2 partScale = part.scaling * scale;
                    bool flipMatchesFace = false;
                    // When the part's flip does not agree with face, the sprite is drawn with
                    // FlipHorizontally further down.
                    if ((face == (int)PART_FACE.RIGHT && part.flip == (int)PART_FLIP.POSITIVE) || (face == (int)PART_FACE.LEFT && part.flip == (int)PART_FLIP.NEGATIVE))
                        flipMatchesFace = true;
                    if (face == (int)PART_FACE.LEFT)
                    {
                        rot = -rot;
                        // Mirrors the part about loc. For example, with loc.X 100, part X 10 and
                        // scale 2, the position goes from 120 to 80.
                        partLoc.X -= part.location.X * scale * 2.0f;
                    }

                    if (nextIdx > -1)
                    {
                        Frame nextFrame = cDef.GetFrame(nextIdx);
                        if (Frame.CanLerp(frame, nextFrame, p))
                        {
                            Part nextPart = nextFrame.GetPart(p);
                            Animation anim = cDef.GetAnimation(c.anim.anim);
                            KeyFrame key = anim.GetKeyFrame(c.anim.key);
                            // Progress through the key is elapsed frame time over key duration.
                            // For example, frame 0.05 with duration 0.1 gives 0.5.
                            float lerp = c.anim.frame / key.duration;
                            Vector2 loc1 = part.location;
                            Vector2 loc2 = nextPart.location;
                            float rot1 = part.rotation;
                            float rot2 = nextPart.rotation;
                            if (face == (int)PART_FACE.LEFT)
                            {
                                rot1 = -rot1;
                                rot2 = -rot2;
                                // Here the mirroring is done on unscaled coordinates, because
                                // scale is applied after the lerp, so loc1.X simply becomes its
                                // negative.
                                loc1.X -= part.location.X * 2.0f;
                                loc2.X -= nextPart.location.X * 2.0f;
                            }
                            partLoc = Frame.LerpLoc(loc1, loc2, lerp) * scale + loc;
                            rot = Frame.LerpRotation(rot1, rot2, lerp);
                            partScale = Frame.LerpScale(part.scaling, nextPart.scaling, lerp) * scale;
                        }
                    }

                    Color col = Color.White;

                    // Indices below 128 are sprite cells in the monster's texture. Values from 128
                    // to 999 draw nothing.
                    if (part.idx < 128)
                    {
                        int frameNum = part.idx;
                        // For definition 6, part 0 swaps its sprite by keyIdx: 1 gives 3, 2 gives
                        // 1, 3 gives 2, and any other value keeps 0.
                        if(MonsterCatalog.monster[c.monsterIdx].defIdx == 6 && part.idx == 0)
                        {
                            switch (c.keyIdx)
                            {
                                case 1: frameNum = 3; break;
                                case 2: frameNum = 1; break;
                                case 3: frameNum = 2; break;
                            }
                        }
                        Texture2D tex = Textures.tex[MonsterCatalog.monster[c.monsterIdx].texIdx].texture;
                        dRect = Textures.tex[MonsterCatalog.monster[c.monsterIdx].texIdx].GetSpriteRect(frameNum);
                        origin = Textures.tex[MonsterCatalog.monster[c.monsterIdx].texIdx].GetSpriteOrigin(frameNum);
                        // Turns a sheet-space origin into one relative to the rectangle. For
                        // example, origin (70,40) with the rectangle at (64,32) becomes (6,8).
                        origin.X -= dRect.X;
                        origin.Y -= dRect.Y;
                        // Unless flipMatchesFace, the sprite is drawn with FlipHorizontally, so the
                        // origin is mirrored to match.
                        if (!flipMatchesFace)
                            origin.X = dRect.Width - origin.X;

                        bool isCloak = false;
                        // Part 1 of definition 6 is never drawn.
                        if (MonsterCatalog.monster[c.monsterIdx].defIdx == 6 && part.idx == 1)
                            isCloak = true;

                        if (!isCloak)
                            SpriteTools.sprite.Draw(tex, partLoc, dRect, col, rot, origin, partScale, flipMatchesFace ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 1.0f);
                    }
                    else if (part.idx >= 1000)
                    {
                        // OR-ing keeps the grab alive if any trigger part in the frame reports it.
                        grabbed |= DrawTrig(c, part, partLoc);
                    }
                }
            }
            // A grab target that no arm trigger drew in this pass is released by resetting it to
            // -1.
            if (c.update.grabbing > -1 && !grabbed) c.update.grabbing = -1;
        }

        /// <summary>
        /// Acts on part.idx minus 1000. Returns true only for arm triggers while the character
        /// holds a grab target.
        /// </summary>
        private bool DrawTrig(Character c, Part part, Vector2 location)
        {
            bool grabbing = false;
            switch (part.idx - 1000)
            {
                case (int)PART_TRIG.END_ANIM_LOOP_ONCE:
                    // Ends the caller's sprite batch and opens an alpha batch. The steps after the
                    // switch end it and reopen with BeginPMAlpha, so the caller's later draws go
                    // into a batch begun that way.
                    SpriteTools.End();
                    SpriteTools.BeginAlpha();
                    // World Y of the top end: (hangFrame - 1) * 1600 above the character. For
                    // example, hangFrame 1.5 gives 800 above. It is converted to screen Y and
                    // clamped at -300.
                    float limit = c.loc.Y - (c.update.hangFrame - 1.0f) * 1600.0f;
                    limit = ScrollManager.GetScreenLoc(new Vector2(0.0f, limit), 0).Y;
                    if (limit < -300.0f)
                        limit = -300.0f;
                    // Tiles cells upward from the trigger until limit is reached. Each step rises
                    // by the far depth times 100, 109 or 110 depending on the cell. If the trigger
                    // is already above limit, no cells are drawn, but the end cell still is.
                    while (location.Y > limit)
                    {
                        int frame = (int)PROJ_TEX.HANG;
                        // Below hangFrame 1.5, each cell picks HANG2 plus a random offset instead
                        // of HANG.
                        if (c.update.hangFrame < 1.5f)
                            frame = (int)PROJ_TEX.HANG2 + Rand.GetRandomInt(0, 2);

                        SpriteTools.sprite.Draw(Textures.tex[1].texture, location, Textures.tex[1].cell[frame].srcRect, Color.White, -MathHelper.PiOver2, Textures.tex[1].cell[frame].origin - new Vector2(Textures.tex[1].cell[frame].srcRect.X, Textures.tex[1].cell[frame].srcRect.Y), new Vector2(1.0f, 1.0f)*ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * 0.5f, SpriteEffects.None, 1.0f);
                        float offset = 100.0f;
                        switch (frame)
                        {
                            case (int)PROJ_TEX.HANG2: offset = 109.0f; break;
                            case (int)PROJ_TEX.HANG3: offset = 110.0f; break;
                        }
                        location.Y -= ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * offset;
                    }

                    // The end cell sits at limit and is rotated +90 degrees, where the tiled cells
                    // use -90.
                    SpriteTools.sprite.Draw(Textures.tex[1].texture, new Vector2(location.X, limit), Textures.tex[1].cell[(int)PROJ_TEX.HANG_END].srcRect, Color.White, MathHelper.PiOver2, Textures.tex[1].cell[(int)PROJ_TEX.HANG_END].origin - new Vector2(Textures.tex[1].cell[(int)PROJ_TEX.HANG_END].srcRect.X, Textures.tex[1].cell[(int)PROJ_TEX.HANG_END].srcRect.Y), new Vector2(1.0f, 1.0f)*ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * 0.5f, SpriteEffects.None, 1.0f);
                    SpriteTools.End();
                    SpriteTools.BeginPMAlpha();
                    break;
                case (int)PART_TRIG.ARM_BODY:
                case (int)PART_TRIG.ARM_POS_TOP:
                case (int)PART_TRIG.ARM_POS_BOTTOM:
                case (int)PART_TRIG.ARM_POS_GRABBED:
                    if (c.update.grabbing > -1)
                    {
                        Character gb = CharMgr.character[c.update.grabbing];
                        switch (part.idx - 1000)
                        {
                            // ARM_POS_TOP and ARM_POS_GRABBED set the grabbed character's
                            // animation on every draw. ARM_BODY and ARM_POS_BOTTOM leave it
                            // unchanged.
                            case (int)PART_TRIG.ARM_POS_TOP: gb.anim.SetAnimation("jgrabbed"); break;
                            case (int)PART_TRIG.ARM_POS_GRABBED: gb.anim.SetAnimation("jsucker"); break;
                        }
                        grabbing = true;
                        Animation anim = CharDefMgr.charDefList[MonsterCatalog.monster[gb.monsterIdx].defIdx].GetAnimation(gb.anim.anim);
                        KeyFrame key = anim.GetKeyFrame(gb.anim.key);
                        // Refreshes the grabbed character's triggers for its current key, so
                        // grabbedOrig matches the pose about to be drawn.
                        gb.trigs.UpdateTrigs(gb.loc, MonsterCatalog.monster[gb.monsterIdx].scale, gb.face, key.frameRef, gb, gb.ID, false, true);

                        // Shifts the screen position so the grabbed character's grab point lands
                        // on this trigger. The result is written back as its world location, so
                        // drawing also moves it.
                        location -= ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * gb.trigs.grabbedOrig;
                        gb.loc = ScrollManager.GetRealLoc(location, 0.0f);
                        // Recursive draw through the grabbed character's own CharDraw, scaled by
                        // far depth and its monster scale.
                        gb.draw.Draw(location, ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] * MonsterCatalog.monster[gb.monsterIdx].scale);
                    }
                    break;
            }
            return grabbing;
        }
    }
}
