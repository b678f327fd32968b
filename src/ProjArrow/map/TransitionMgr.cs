/*
 * Runs a one-character map handover at the left or right edge as a small state machine driven by
 * Update once per frame. While idle it watches friendly characters for one running against an
 * edge. The out step then calls MapTransition, which finds the neighbouring map in world-unit
 * space, makes it current, moves the character to its opposite edge and records camera and draw
 * offsets. The in step that follows advances transFrame until it passes 1. During that step,
 * GetMoveLeft and GetMoveRight feed forced run input to the owner, and the alpha getters turn
 * transFrame into fades for the old and new maps.
 */
using ProjArrow.character;
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ProjArrow.map
{
    public class TransitionMgr
    {
        /// <summary>
        /// An out mode lasts a single Update call, in which MapTransition runs. An in mode then
        /// lasts until transFrame passes 1. Left and right name the edge being crossed, so a left
        /// exit is followed by RIGHT_IN.
        /// </summary>
        public const int TRANS_NONE = 0;
        public const int TRANS_LEFT_OUT = 1;
        public const int TRANS_RIGHT_OUT = 2;
        public const int TRANS_LEFT_IN = 3;
        public const int TRANS_RIGHT_IN = 4;

        public int transMode = TRANS_NONE;
        public float transFrame = 0;
        /// <summary>
        /// Holds the loop index of the triggering character in CharMgr.character. MapTransition is
        /// handed that entry, and GetMoveLeft and GetMoveRight compare it with a character's ID.
        /// </summary>
        int transOwner = 0;

        /// <summary>
        /// Set by MapTransition to the old scroll value plus otherMapOffset, which is the camera's
        /// last position expressed in the new map's coordinates.
        /// </summary>
        public Vector2 origCamVec = Vector2.Zero;
        public Vector2 destCamVec = Vector2.Zero;

        /// <summary>
        /// Pixel shift of the map being left, relative to the new map. Going from world column 3 to
        /// 4 gives xDiff -1, so the old map sits one map unit's width to the left.
        /// </summary>
        public Vector2 otherMapOffset = Vector2.Zero;
        /// <summary>
        /// Index of the map being left, taken from MapMgr.curMap before the switch.
        /// </summary>
        public int otherMap = 0;

        public bool IsActive()
        {
            return transMode != TRANS_NONE;
        }

        public void Update()
        {
            Map map = MapMgr.Map();

            switch (transMode)
            {
                case TRANS_NONE:
                    // The loop does not stop on a match, so when several friendly characters
                    // qualify in one frame, the one with the highest index becomes the owner.
                    for (int i = 0; i < CharMgr.character.Length; i++)
                    {
                        Character c = CharMgr.character[i];

                        if (!c.exists || c.team != Characters.FRIENDLY_TEAM)
                            continue;
                        // A trigger needs both a position within 32 units of the edge and the run
                        // key held toward it.
                        if (c.loc.X < 32 && c.keys.keyLeftRun)
                        {
                            transMode = TRANS_LEFT_OUT;
                            transFrame = 0;
                            transOwner = i;
                        }
                        // Map width in world units is xUnits * CELLS_PER_UNIT * CELL_WIDTH.
                        if (c.loc.X > map.xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH - 32 && c.keys.keyRightRun)
                        {
                            transMode = TRANS_RIGHT_OUT;
                            transFrame = 0;
                            transOwner = i;
                        }
                    }
                    break;
                case TRANS_LEFT_OUT:
                case TRANS_RIGHT_OUT:

                    // MapTransition reads transMode to choose the arrival edge, so it must run
                    // before the mode is flipped below.
                    MapTransition(CharMgr.character[transOwner], map);

                    switch (transMode)
                    {
                        case TRANS_LEFT_OUT:
                            transMode = TRANS_RIGHT_IN;
                            break;
                        case TRANS_RIGHT_OUT:
                            transMode = TRANS_LEFT_IN;
                            break;
                    }

                    transFrame = 0;
                    break;
                case TRANS_LEFT_IN:
                case TRANS_RIGHT_IN:
                    // transFrame restarts at 0 on entry, so the in phase ends on the first frame
                    // where the summed frame times exceed 1.
                    transFrame += Game1.frameTime;
                    if (transFrame > 1)
                    {
                        transMode = TRANS_NONE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Forces a run-right input, for the owner only. It does so for the whole RIGHT_OUT step
        /// and for the first 0.35 of LEFT_IN, which walks the character in from x 0 on the new map.
        /// GetMoveLeft mirrors this.
        /// </summary>
        public bool GetMoveRight(Character c)
        {
            if (transOwner != c.ID)
                return false;

            switch (transMode)
            {
                case TRANS_RIGHT_OUT:
                    return true;
                case TRANS_LEFT_IN:
                    return transFrame < 0.35f;
            }
            return false;
        }
        public bool GetMoveLeft(Character c)
        {
            if (transOwner != c.ID)
                return false;
            switch (transMode)
            {
                case TRANS_LEFT_OUT:
                    return true;
                case TRANS_RIGHT_IN:
                    return transFrame < 0.35f;
            }
            return false;
        }

        public float GetAlpha()
        {
            return 0;
        }

        /// <summary>
        /// The map being left is drawn only during an in phase.
        /// </summary>
        public bool GetDrawOther()
        {
            switch (transMode)
            {
                case TRANS_LEFT_IN:
                case TRANS_RIGHT_IN:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Fades the new map in over the whole in phase: transFrame 0.5 gives 0.5. Outside an in
        /// phase the result is 1.
        /// </summary>
        public float GetMainAlpha()
        {
            switch (transMode)
            {
                case TRANS_LEFT_IN:
                case TRANS_RIGHT_IN:
                    float a = transFrame * 1;
                    if (a > 1)
                        a = 1;
                    return a;
            }

            return 1;
        }

        /// <summary>
        /// Same fade at four times the rate, so the tiles are opaque once transFrame reaches 0.25;
        /// 0.1 gives 0.4.
        /// </summary>
        public float GetMainTileAlpha()
        {
            switch (transMode)
            {
                case TRANS_LEFT_IN:
                case TRANS_RIGHT_IN:
                    float a = transFrame * 4;
                    if (a > 1)
                        a = 1;
                    return a;
            }

            return 1;
        }

        /// <summary>
        /// Computes 1 - 1.5 × transFrame, clamped to 0..1: 0.4 gives 0.4, and it reaches 0 near
        /// 0.67. It does not look at transMode.
        /// </summary>
        public float GetOtherAlpha()
        {
            float a = 1 - transFrame * 1.5f;
            if (a > 1)
                a = 1;
            if (a < 0)
                a = 0;
            return a;
        }

        /// <summary>
        /// Stays at 1 until transFrame reaches 0.75, then falls to 0 at 1; 0.875 gives 0.5.
        /// </summary>
        public float GetOtherTileAlpha()
        {
            float a = 4 - transFrame * 4;
            if (a > 1)
                a = 1;
            if (a < 0)
                a = 0;
            return a;
        }

        /// <summary>
        /// A world grid cell is one map unit, CELLS_PER_UNIT map cells each way. The target cell is
        /// one column past the exited edge, at the character's row, in world coordinates.
        /// </summary>
        void MapTransition(Character c, Map map)
        {
            int oldX = map.worldX;
            int oldY = map.worldY;

            // Unit column and row under the character in the old map's local grid. Only the row
            // carries through, because both out modes replace newX below.
            int newX = (int)(c.loc.X / (Map.CELL_WIDTH * Map.CELLS_PER_UNIT));
            int newY = (int)(c.loc.Y / (Map.CELL_HEIGHT * Map.CELLS_PER_UNIT));
            
            if (newX < 0)
            {
                newX = 0;
            }

            // -1 is the unit column just left of the map and xUnits the one just right of it.
            // Adding worldX makes either a world column: worldX 5, xUnits 2 and a right exit give
            // 7.
            if (transMode == TRANS_LEFT_OUT)
            {
                newX = -1;
            }

            if (transMode == TRANS_RIGHT_OUT)
            {
                newX = map.xUnits;
            }

            newX += oldX;
            newY += oldY;

            otherMap = MapMgr.curMap;
            Map oldMap = MapMgr.Map();

            // find next map and set current map to it
            for (int i = 0; i < MapMgr.map.Length; i++)
            {
                Map m = MapMgr.map[i];

                if (m == null)
                    continue;

                Rectangle r = new Rectangle(m.worldX, m.worldY, m.xUnits, m.yUnits);

                if (r.Contains(new Point(newX, newY)))
                {
                    MapMgr.curMap = i;
                    MapMgr.GameInit(m);
                    
                    // Re-bases Y onto the new map's origin. An old worldY of 2 and a new worldY of
                    // 1 add one unit height, since the new map starts one unit higher.
                    c.loc.Y += ((map.worldY - m.worldY) * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT);
                    break;
                }
            }

            // scroll to proper position
            Map newMap = MapMgr.Map();

            // xDiff and yDiff are the old minus the new world position.
            Rectangle newRect = new Rectangle(newMap.worldX, newMap.worldY, newMap.xUnits, newMap.yUnits);
            Rectangle oldRect = new Rectangle(oldMap.worldX, oldMap.worldY, oldMap.xUnits, oldMap.yUnits);

            int xDiff = oldRect.X - newRect.X;
            int yDiff = oldRect.Y - newRect.Y;

            otherMapOffset = new Vector2(xDiff * Map.CELLS_PER_UNIT * Map.CELL_WIDTH, yDiff * Map.CELLS_PER_UNIT * Map.CELL_HEIGHT);
            // Reads the scroll value before it is reset to the character's location below, so it
            // must stay ahead of those assignments.
            origCamVec = ScrollManager.scroll + otherMapOffset;

            if (transMode == TRANS_LEFT_OUT)
            {
                // A left exit lands 64 units in from the new map's right edge, outside the 32-unit
                // trigger margin. A right exit lands at x 0. Either way, the camera snaps to the
                // character.
                c.loc.X = MapMgr.Map().xUnits * Map.CELL_WIDTH * Map.CELLS_PER_UNIT - 64;
                ScrollManager.scroll = c.loc;
            }

            if (transMode == TRANS_RIGHT_OUT)
            {
                c.loc.X = 0;
                ScrollManager.scroll = c.loc;
            }

        }

    }
}
