using Microsoft.Xna.Framework;

using ProjArrow.map;

namespace ProjArrow.character
{
    public class CharCols
    {
        public static int GetCol(Vector2 v)
        {
            Map map = MapMgr.Map();
            // Coordinates are divided by the tile size, 200 wide by 150 high, so (450, 320) reads
            // column 2, row 2.
            int x = (int)(v.X / 200f);
            int y = (int)(v.Y / 150f);

            // Any point off the grid reads as 0, the same code as an empty tile.
            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                return map.colLayer.col[x, y];
            }
            return 0;
        }

        /// <summary>
        /// Reports whether a point is solid. The flags pick which tile codes count, so the same
        /// tile can block one query and not another.
        /// </summary>
        public static bool TestCol(Vector2 v, bool falling, bool ledgeCheck, bool wallJump)
        {
            Map map = MapMgr.Map();
            int x = (int)(v.X / 200f);
            int y = (int)(v.Y / 150f);
            float xFract = (v.X - x * 200f) / 200f;
            float yFract = (v.Y - y * 150f) / 150f;

            // Columns past either side are clamped to the edge column, so off-map points read the
            // nearest edge tile. Rows are not clamped, and any row off the grid is not solid.
            if ( x < 0 )
                x = 0;
            if ( x >= map.xUnits * 10 )
                x = map.xUnits * 10 - 1;

            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                switch (map.colLayer.col[x, y])
                {
                    // Code 10 blocks everything except a wall-jump test.
                    case 10:
                        if (wallJump)
                            return false;
                        else
                            return true;

                    case 1:
                        return true;
                    case 5:
                        return ledgeCheck;

                    // Codes 8 and 9 block only while falling, so they can be passed through from
                    // below.
                    case (8):
                    case (9):
                        if (falling)
                            return true;
                        else
                            return false;

                    case 0:
                        return false;
                    // Slopes count as solid only below their diagonal. With xFract 0.25 on a code
                    // 2 tile, the surface sits at yFract 0.75.
                    case 2:
                        if (falling && yFract > 1 - xFract)
                            return true;
                        break;
                    case 3:
                        if (falling && yFract > xFract)
                            return true;
                        break;
                    case 6:
                        if (falling && yFract > 1 - xFract)
                            return true;
                        break;
                    case 7:
                        if (falling && yFract > xFract)
                            return true;
                        break;
                }
            }
            return false;
        }


        /// <summary>
        /// Only the codes listed below are returned. Codes 1, 10 and any other code read as 0, the
        /// same as empty.
        /// </summary>
        public static int GetGroundCol(Character c)
        {
            Map map = MapMgr.Map();
            int x = (int)(c.loc.X / 200f);
            int y = (int)(c.loc.Y / 150f);

            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                switch (map.colLayer.col[x, y])
                {
                    case 2:
                    case 3:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        return map.colLayer.col[x, y];
                    case 0:
                        return map.colLayer.col[x, y];
                }
            }
            return 0;
        }


        /// <summary>
        /// Steps down one tile height at a time until a tile stops a falling point with ledges
        /// counted. Since v is a struct copy, the caller's vector is not moved.
        /// </summary>
        public static float GetGround(Vector2 v)
        {
            do
            {
                if (CharCols.TestCol(v, true, true, false))
                    return GetMinY(v);

                v.Y += 150f;
            }
            while (v.Y <= MapMgr.Map().yUnits * 150f * 10);

            // If nothing is hit, the ground is the bottom edge of the map.
            return MapMgr.Map().yUnits * 150f * 10;
        }

        /// <summary>
        /// Returns the surface height at v's column. For a code 3 tile in row 4 with xFract 0.4,
        /// this is 600 + 60 = 660.
        /// </summary>
        public static float GetMinY(Vector2 v)
        {
            Map map = MapMgr.Map();
            int x = (int)(v.X / 200f);
            int y = (int)(v.Y / 150f);
            float xFract = (v.X - x * 200f) / 200f;
            float yFract = (v.Y - y * 150f) / 150f;

            if (x < 0)
                x = 0;
            if (x >= map.xUnits * 10)
                x = map.xUnits * 10 - 1;

            // Requires y > 0 so the row above can be read. When that row holds a 2 or 3 slope, the
            // height is measured from that tile, with yFract shifted by one row.
            if (x >= 0 && y > 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                if (map.colLayer.col[x, (y - 1)] == 2 || map.colLayer.col[x, (y - 1)] == 3)
                {
                    if (yFract < 10f)
                    {
                        y--;
                        yFract += 1.0f;
                    }
                }

            }


            // Codes not listed keep yFract, so the result is v.Y unchanged.
            float tmpY = yFract;
            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                switch (map.colLayer.col[x, y])
                {
                    case 0:
                    case 1:
                    case 5:
                        tmpY = 0;
                        break;
                    case 2:
                    case 6:
                        tmpY = 1.0f - xFract;
                        break;
                    case 3:
                    case 7:
                        tmpY = xFract;
                        break;
                    case 8:
                        tmpY = 1.0f - xFract;
                        break;
                    case 9:
                        tmpY = xFract;
                        break;
                }
            }
            return y * 150f + (tmpY * 150f);
        }



        /// <summary>
        /// True only when moving from a non-ledge tile down into a code 5 tile. This also snaps
        /// c.loc.Y to the top of that tile.
        /// </summary>
        internal static bool TestLedge(Vector2 pLoc, Vector2 v, Character c)
        {
            Map map = MapMgr.Map();
            int pX = (int)(pLoc.X / 200f);
            int pY = (int)(pLoc.Y / 150f);
            int x = (int)(v.X / 200f);
            int y = (int)(v.Y / 150f);

            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10 && y > pY) // Making sure we're testing on the map
            {
                if (pX >= 0 && pY >= 0 && pX < map.xUnits * 10 && pY < map.yUnits * 10) // Making sure we're reading valid data
                {
                    if ( (map.colLayer.col[pX, pY] != 5) && (map.colLayer.col[x, y] == 5) )
                    {
                        c.loc.Y = y * 150f;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the surface height where movement from p to v lands. When a slope tile is left
        /// sideways, the row is moved up or down one row so the next tile's surface is used.
        /// </summary>
        internal static float GetLedgeY(Vector2 p, Vector2 v)
        {
            Map map = MapMgr.Map();
            int pX = (int)(p.X / 200f);
            int pY = (int)(p.Y / 150f);

            int x = (int)(v.X / 200f);
            int y = (int)(v.Y / 150f);
            float xFract = (v.X - x * 200f) / 200f;

            int last = 0;

            if (x < 0)
                x = 0;
            if (x >= map.xUnits * 10)
                x = map.xUnits * 10 - 1;

            if (x >= 0 && y >= 0 && x < map.xUnits * 10 && y < map.yUnits * 10)
            {
                if (pX >= 0 && pY >= 0 && pX < map.xUnits * 10 && pY < map.yUnits * 10) // Making sure we're reading valid data
                {
                    last = map.colLayer.col[x, y];

                    // Moving right off a slope, codes 2, 6 and 8 step up a row and codes 3 and 7
                    // step down a row. Code 9 also steps down, unless the cell just above v is
                    // empty or a code 6 tile.
                    if (x > pX)
                    {
                        switch (map.colLayer.col[pX, pY])
                        {
                            case 2:
                            case 6:
                            case 8:
                                y = pY - 1; //ledgeCheck
                                break;
                            case 3:
                            case 7:
                                y = pY + 1; //ledgeCheck
                                break;
                            case 9:
                                int yn = (int)((v.Y - 1) / 150f);
                                if (yn < 0 || (map.colLayer.col[x, yn] != 0 && map.colLayer.col[x, yn] != 6)) //ledgeCheck
                                    y = pY + 1; //ledgeCheck
                                break;
                        }
                    }

                    // Moving left is the mirror case: codes 2 and 6 step down, codes 3, 7 and 9
                    // step up, and code 8 steps down unless the cell above is empty or a code 7
                    // tile.
                    if (x < pX)
                    {
                        switch (map.colLayer.col[pX, pY])
                        {
                            case 2:
                            case 6: //ledgeCheck
                                y = pY + 1; //ledgeCheck
                                break;
                            case 3:
                            case 7:
                            case 9:
                                y = pY - 1; //ledgeCheck
                                break;
                            case 8:
                                int yn = (int)((v.Y - 1) / 150f);
                                if (yn >= 0 && (map.colLayer.col[x, yn] == 0 || map.colLayer.col[x, yn] == 7))
                                {}
                                else
                                    y = pY + 1; //ledgeCheck
                                break;
                        }                                  
                    }

                    // A code 8 or 9 tile with empty space above it lands on the top of the chosen
                    // row instead of its slope.
                    switch (last) 
                    {
                        case (8):
                        case (9):
                            int yn = (int)((v.Y - 1) / 150f);
                            if (yn >= 0 && map.colLayer.col[x, yn] == 0)
                                return y * 150f; //ledgeCheck
                            break;
                    }
                    // A step off the top or bottom row leaves the grid, so no surface is found.
                    if (y < 0 || y >= map.yUnits * 10)
                        return v.Y;
                    last = map.colLayer.col[x, y];


                    // For example, code 2 in row 3 with xFract 0.25 gives 450 + 150 - 37.5 =
                    // 562.5.
                    switch(last)
                    {
                        case 2:
                        case 6:
                        case 8: //ledgeCheck
                            return y * 150f + 150f - xFract * 150f;
                        case 3:
                        case 7:
                        case 9: //ledgeCheck
                            return y * 150f + xFract * 150f;
                        case 1:
                        case 5:
                            return y * 150f;
                    }

                }
            }


            // If no surface is found, v.Y is returned unchanged.
            return v.Y;
        }
    }
}
