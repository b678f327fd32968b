/*
 * Parses a character's line data into numbered frames of parts and named animations of keyframes,
 * then fixes both as arrays looked up by index or, for animations, by name. Read keeps a current
 * frame that part lines add to, and sends each key line to the animation begun last. A part line
 * therefore needs a frame line above it, and a key line needs an anim line above it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace xCharEdit.Character
{
    /// <summary>
    /// A character's frames and animations, read from a plain data file:
    ///   frame N                                   starts frame N; its parts follow
    ///   part idx x y rotation scaleX scaleY flip  one part of that frame
    ///   anim name                                 starts an animation; its keys follow
    ///   key frameRef duration [lerp] [| script; script]
    /// Lines that start with # are comments.
    /// </summary>
    public class CharDef
    {
        /// <summary>
        /// Indexed by the number on each frame line. Numbers skipped in the file become frames with
        /// no parts, not nulls.
        /// </summary>
        public Frame[] frame;
        public Animation[] animation;

        public Animation GetAnimation(int idx)
        {
            return animation[idx];
        }

        public Frame GetFrame(int idx)
        {
            return frame[idx];
        }

        /// <summary>
        /// The index of the animation of that name, or -1.
        /// </summary>
        public int GetAnimIdx(string name)
        {
            // A linear search. When names repeat, the first animation with that name wins.
            for (int i = 0; i < animation.Length; i++)
                if (animation[i].name == name)
                    return i;
            return -1;
        }

        public static CharDef Read(TextReader reader)
        {
            List<List<Part>> frames = new List<List<Part>>();
            List<Animation> anims = new List<Animation>();
            List<Part> curFrame = null;
            // Resets at each anim line, so every animation's keys are handed to SetKeyFrame from
            // slot 0 upward.
            int keyIdx = 0;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string script = null;
                // The script is cut off before the split, so its words never reach v. For example,
                // "key 3 0.1 | dust; hit" gives v = key 3 0.1 and script " dust; hit".
                int bar = line.IndexOf('|');
                if (bar > -1)
                {
                    script = line.Substring(bar + 1);
                    line = line.Substring(0, bar);
                }
                string[] v = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                // A line whose first word matches no case is skipped.
                switch (v[0])
                {
                    case "frame":
                        int idx = int.Parse(v[1]);
                        // Padding lets frame numbers come in any order. A number used twice adds
                        // more parts to the same frame.
                        while (frames.Count <= idx)
                            frames.Add(new List<Part>());
                        curFrame = frames[idx];
                        break;
                    case "part":
                        Part part = new Part();
                        part.idx = int.Parse(v[1]);
                        part.location = new Vector2(Num(v[2]), Num(v[3]));
                        part.rotation = Num(v[4]);
                        part.scaling = new Vector2(Num(v[5]), Num(v[6]));
                        part.flip = int.Parse(v[7]);
                        curFrame.Add(part);
                        break;
                    case "anim":
                        Animation anim = new Animation();
                        anim.name = v[1];
                        anims.Add(anim);
                        keyIdx = 0;
                        break;
                    case "key":
                        KeyFrame key = new KeyFrame();
                        key.frameRef = int.Parse(v[1]);
                        key.duration = Num(v[2]);
                        // Only the exact word lerp in fourth place turns blending on; a missing or
                        // different word leaves it off.
                        key.lerp = v.Length > 3 && v[3] == "lerp";
                        // Script entries keep their surrounding spaces, since only empty pieces
                        // are dropped. A key with no bar keeps KeyFrame's empty array.
                        if (script != null)
                            key.script = script.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                        // The key is stored at the current count, and the count then goes up by
                        // one.
                        anims[anims.Count - 1].SetKeyFrame(keyIdx++, key);
                        break;
                }
            }
            CharDef def = new CharDef();
            def.frame = new Frame[frames.Count];
            for (int i = 0; i < frames.Count; i++)
                def.frame[i] = new Frame(frames[i].ToArray());
            def.animation = anims.ToArray();
            return def;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
