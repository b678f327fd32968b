using Microsoft.Xna.Framework;

namespace ProjArrow
{
    /// <summary>
    /// Canned depths, the indices of ScrollManager.cannedDepth. FAR is the play plane (depth 0),
    /// where characters, tiles and particles are drawn.
    /// </summary>
    public enum SCROLL_DEPTH
    {
        FAR
    }

    /// <summary>
    /// The camera. A world point at scroll lands at the screen centre; around it points are scaled
    /// by GetSize(depth), which shrinks as depth grows (layers run from 20 far behind to -5 in
    /// front) and as zoom falls (CamMgr eases it from -10 to -15 as the players spread).
    /// </summary>
    public class ScrollManager
    {
        public static Vector2 scroll;
        public static float zoom = -10;
        public static Vector2 screenSize = new Vector2(1280, 720);

        /// <summary>
        /// GetSize of each SCROLL_DEPTH, refreshed by UpdateCannedValues.
        /// </summary>
        public static float[] cannedDepth = new float[1];

        /// <summary>
        /// Distance from the camera at which one world unit is one pixel: depth 0 at zoom -10.
        /// </summary>
        private const float FOCAL = 10f;

        static ScrollManager()
        {
            UpdateCannedValues();
        }

        public static float GetSize(float depth)
        {
            return FOCAL / (depth - zoom);
        }

        public static Vector2 GetScreenLoc(Vector2 loc)
        {
            return GetScreenLoc(loc, 0);
        }

        public static Vector2 GetScreenLoc(Vector2 loc, float depth)
        {
            return (loc - scroll) * GetSize(depth) + screenSize / 2;
        }

        /// <summary>
        /// Z adds to the depth.
        /// </summary>
        public static Vector2 GetScreenLoc(Vector3 loc, float depth)
        {
            return GetScreenLoc(new Vector2(loc.X, loc.Y), depth + loc.Z);
        }

        /// <summary>
        /// The inverse of GetScreenLoc: the world point drawn at a screen point.
        /// </summary>
        public static Vector2 GetRealLoc(Vector2 screenLoc, float depth)
        {
            return (screenLoc - screenSize / 2) / GetSize(depth) + scroll;
        }

        public static void UpdateCannedValues()
        {
            for (int i = 0; i < cannedDepth.Length; i++)
                cannedDepth[i] = GetSize(i);
        }
    }
}
