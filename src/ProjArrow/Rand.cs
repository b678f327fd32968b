using System;
using Microsoft.Xna.Framework;

namespace ProjArrow
{
    /// <summary>
    /// The game's one random source. Integer ranges exclude their upper bound, so
    /// GetRandomInt(9, 16) gives 9 to 15.
    /// </summary>
    public class Rand
    {
        static Random random = new Random();

        public static float GetRandomFloat(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int GetRandomInt(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// True with chance p: 0 never, 1 always.
        /// </summary>
        public static bool CoinToss(float p)
        {
            return random.NextDouble() < p;
        }

        public static Vector2 GetRandomVec2(float xMin, float xMax, float yMin, float yMax)
        {
            return new Vector2(GetRandomFloat(xMin, xMax), GetRandomFloat(yMin, yMax));
        }
    }
}
