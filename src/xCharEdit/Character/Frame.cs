using Microsoft.Xna.Framework;

namespace xCharEdit.Character
{
    /// <summary>
    /// A pose: the parts drawn, and the triggers fired, when a keyframe shows it.
    /// </summary>
    public class Frame
    {
        Part[] part;

        public Frame(Part[] part)
        {
            this.part = part;
        }

        public int parts
        {
            get { return part.Length; }
        }

        public Part GetPart(int idx)
        {
            return part[idx];
        }

        public Part[] GetPartArray()
        {
            return part;
        }

        /// <summary>
        /// A part blends into the next frame only where that frame holds the same part in the same
        /// slot.
        /// </summary>
        public static bool CanLerp(Frame a, Frame b, int idx)
        {
            return idx < a.parts && idx < b.parts && a.GetPart(idx).idx == b.GetPart(idx).idx;
        }

        public static Vector2 LerpLoc(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// Turns the short way round: from 3 to -3 radians passes through pi, not zero.
        /// </summary>
        public static float LerpRotation(float a, float b, float t)
        {
            return a + MathHelper.WrapAngle(b - a) * t;
        }

        public static Vector2 LerpScale(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
