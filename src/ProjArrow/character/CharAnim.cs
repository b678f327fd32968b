using System;
using xCharEdit.Character;
using ProjArrow.character.def;
using ProjArrow.monsters;

namespace ProjArrow.character
{
    /// <summary>
    /// Plays a character's animations from its CharDef: the current animation (anim, animName),
    /// its key, and the seconds spent in that key (frame).
    /// </summary>
    public class CharAnim
    {
        public int anim;
        public int key;
        public float frame;
        public string animName = "";

        private Character c;

        public CharAnim(Character c)
        {
            this.c = c;
        }

        private CharDef Def()
        {
            return CharDefMgr.charDefList[MonsterCatalog.monster[c.monsterIdx].defIdx];
        }

        /// <summary>
        /// Switches only to another animation; the one playing goes on.
        /// </summary>
        public void SetAnimation(string name)
        {
            SetAnimation(name, false);
        }

        /// <summary>
        /// With force the animation restarts even when it is the one playing. A name the def lacks
        /// changes nothing.
        /// </summary>
        public void SetAnimation(string name, bool force)
        {
            if (name == animName && !force)
                return;
            int idx = Def().GetAnimIdx(name);
            if (idx < 0)
                return;
            anim = idx;
            animName = name;
            key = 0;
            frame = 0;
            EnterKey();
        }

        /// <summary>
        /// A key lasts its duration; a following key of zero duration ends the animation, which
        /// starts again at key 0. The continuous triggers run every frame.
        /// </summary>
        public void Update(float frameTime)
        {
            Animation a = Def().GetAnimation(anim);
            frame += frameTime;
            if (frame > a.GetKeyFrame(key).duration)
            {
                frame -= a.GetKeyFrame(key).duration;
                key++;
                if (a.GetKeyFrame(key).duration <= 0)
                    key = 0;
                EnterKey();
            }
            c.trigs.UpdateTrigs(c.loc, MonsterCatalog.monster[c.monsterIdx].scale, 1 - c.face, FrameIdx(), c, c.ID, true, false);
        }

        /// <summary>
        /// The key playing now.
        /// </summary>
        public KeyFrame GetKeyFrame()
        {
            return Def().GetAnimation(anim).GetKeyFrame(key);
        }

        private int FrameIdx()
        {
            return Math.Max(GetKeyFrame().frameRef, 0);
        }

        /// <summary>
        /// Entering a key fires its triggers once, then runs its script.
        /// </summary>
        private void EnterKey()
        {
            c.trigs.UpdateTrigs(c.loc, MonsterCatalog.monster[c.monsterIdx].scale, 1 - c.face, FrameIdx(), c, c.ID);
            c.script.DoScript(c, GetKeyFrame());
        }
    }
}
