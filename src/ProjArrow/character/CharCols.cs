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
            int x = (int)(v.X / Map.CELL_WIDTH);
            int y = (int)(v.Y / Map.CELL_HEIGHT);

            // Any point off the grid reads as COL_NONE, the same code as an empty tile.
            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                return map.colLayer.col[x, y];
            }
            return Map.COL_NONE;
        }

        /// <summary>
        /// Reports whether a point is solid. The flags pick which tile codes count, so the same
        /// tile can block one query and not another.
        /// </summary>
        public static bool TestCol(Vector2 v, bool falling, bool ledgeCheck, bool wallJump)
        {
            Map map = MapMgr.Map();
            int x = (int)(v.X / Map.CELL_WIDTH);
            int y = (int)(v.Y / Map.CELL_HEIGHT);
            float xFract = (v.X - x * Map.CELL_WIDTH) / Map.CELL_WIDTH;
            float yFract = (v.Y - y * Map.CELL_HEIGHT) / Map.CELL_HEIGHT;

            // Columns past either side are clamped to the edge column, so off-map points read the
            // nearest edge tile. Rows are not clamped, and any row off the grid is not solid.
            if ( x < 0 )
                x = 0;
            if ( x >= map.xUnits * Map.CELLS_PER_UNIT )
                x = map.xUnits * Map.CELLS_PER_UNIT - 1;

            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                switch (map.colLayer.col[x, y])
                {
                    // An invisible wall blocks everything except a wall-jump test.
                    case Map.COL_INVIS_WALL:
                        if (wallJump)
                            return false;
                        else
                            return true;

                    case Map.COL_FULL:
                        return true;
                    case Map.COL_LEDGE:
                        return ledgeCheck;

                    // Trapdoors block only while falling, so they can be passed through from
                    // below.
                    case Map.COL_TRAPDOOR_RISE:
                    case Map.COL_TRAPDOOR_FALL:
                        if (falling)
                            return true;
                        else
                            return false;

                    case Map.COL_NONE:
                        return false;
                    // Slopes count as solid only below their diagonal. With xFract 0.25 on a
                    // COL_RISE tile, the surface sits at yFract 0.75.
                    case Map.COL_RISE:
                        if (falling && yFract > 1 - xFract)
                            return true;
                        break;
                    case Map.COL_FALL:
                        if (falling && yFract > xFract)
                            return true;
                        break;
                    case Map.COL_LEDGE_RISE:
                        if (falling && yFract > 1 - xFract)
                            return true;
                        break;
                    case Map.COL_LEDGE_FALL:
                        if (falling && yFract > xFract)
                            return true;
                        break;
                }
            }
            return false;
        }


        /// <summary>
        /// Only the codes listed below are returned. COL_FULL, COL_INVIS_WALL and any other code
        /// read as COL_NONE, the same as empty.
        /// </summary>
        public static int GetGroundCol(Character c)
        {
            Map map = MapMgr.Map();
            int x = (int)(c.loc.X / Map.CELL_WIDTH);
            int y = (int)(c.loc.Y / Map.CELL_HEIGHT);

            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                switch (map.colLayer.col[x, y])
                {
                    case Map.COL_RISE:
                    case Map.COL_FALL:
                    case Map.COL_LEDGE:
                    case Map.COL_LEDGE_RISE:
                    case Map.COL_LEDGE_FALL:
                    case Map.COL_TRAPDOOR_RISE:
                    case Map.COL_TRAPDOOR_FALL:
                        return map.colLayer.col[x, y];
                    case Map.COL_NONE:
                        return map.colLayer.col[x, y];
                }
            }
            return Map.COL_NONE;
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

                v.Y += Map.CELL_HEIGHT;
            }
            while (v.Y <= MapMgr.Map().yUnits * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT);

            // If nothing is hit, the ground is the bottom edge of the map.
            return MapMgr.Map().yUnits * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT;
        }

        /// <summary>
        /// Returns the surface height at v's column. For a COL_FALL tile in row 4 with xFract 0.4,
        /// this is 600 + 60 = 660.
        /// </summary>
        public static float GetMinY(Vector2 v)
        {
            Map map = MapMgr.Map();
            int x = (int)(v.X / Map.CELL_WIDTH);
            int y = (int)(v.Y / Map.CELL_HEIGHT);
            float xFract = (v.X - x * Map.CELL_WIDTH) / Map.CELL_WIDTH;
            float yFract = (v.Y - y * Map.CELL_HEIGHT) / Map.CELL_HEIGHT;

            if (x < 0)
                x = 0;
            if (x >= map.xUnits * Map.CELLS_PER_UNIT)
                x = map.xUnits * Map.CELLS_PER_UNIT - 1;

            // Requires y > 0 so the row above can be read. When that row holds a COL_RISE or COL_FALL
            // slope, the height is measured from that tile, with yFract shifted by one row.
            if (x >= 0 && y > 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                if (map.colLayer.col[x, (y - 1)] == Map.COL_RISE || map.colLayer.col[x, (y - 1)] == Map.COL_FALL)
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
            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                switch (map.colLayer.col[x, y])
                {
                    case Map.COL_NONE:
                    case Map.COL_FULL:
                    case Map.COL_LEDGE:
                        tmpY = 0;
                        break;
                    case Map.COL_RISE:
                    case Map.COL_LEDGE_RISE:
                        tmpY = 1.0f - xFract;
                        break;
                    case Map.COL_FALL:
                    case Map.COL_LEDGE_FALL:
                        tmpY = xFract;
                        break;
                    case Map.COL_TRAPDOOR_RISE:
                        tmpY = 1.0f - xFract;
                        break;
                    case Map.COL_TRAPDOOR_FALL:
                        tmpY = xFract;
                        break;
                }
            }
            return y * Map.CELL_HEIGHT + (tmpY * Map.CELL_HEIGHT);
        }



        /// <summary>
        /// True only when moving from a non-ledge tile down into a COL_LEDGE tile. This also snaps
        /// c.loc.Y to the top of that tile.
        /// </summary>
        internal static bool TestLedge(Vector2 pLoc, Vector2 v, Character c)
        {
            Map map = MapMgr.Map();
            int pX = (int)(pLoc.X / Map.CELL_WIDTH);
            int pY = (int)(pLoc.Y / Map.CELL_HEIGHT);
            int x = (int)(v.X / Map.CELL_WIDTH);
            int y = (int)(v.Y / Map.CELL_HEIGHT);

            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT && y > pY) // Making sure we're testing on the map
            {
                if (pX >= 0 && pY >= 0 && pX < map.xUnits * Map.CELLS_PER_UNIT && pY < map.yUnits * Map.CELLS_PER_UNIT) // Making sure we're reading valid data
                {
                    if ( (map.colLayer.col[pX, pY] != Map.COL_LEDGE) && (map.colLayer.col[x, y] == Map.COL_LEDGE) )
                    {
                        c.loc.Y = y * Map.CELL_HEIGHT;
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
            int pX = (int)(p.X / Map.CELL_WIDTH);
            int pY = (int)(p.Y / Map.CELL_HEIGHT);

            int x = (int)(v.X / Map.CELL_WIDTH);
            int y = (int)(v.Y / Map.CELL_HEIGHT);
            float xFract = (v.X - x * Map.CELL_WIDTH) / Map.CELL_WIDTH;

            int last = Map.COL_NONE;

            if (x < 0)
                x = 0;
            if (x >= map.xUnits * Map.CELLS_PER_UNIT)
                x = map.xUnits * Map.CELLS_PER_UNIT - 1;

            if (x >= 0 && y >= 0 && x < map.xUnits * Map.CELLS_PER_UNIT && y < map.yUnits * Map.CELLS_PER_UNIT)
            {
                if (pX >= 0 && pY >= 0 && pX < map.xUnits * Map.CELLS_PER_UNIT && pY < map.yUnits * Map.CELLS_PER_UNIT) // Making sure we're reading valid data
                {
                    last = map.colLayer.col[x, y];

                    // Moving right off a slope, rising slopes and trapdoors step up a row and falling
                    // slopes step down a row. A falling trapdoor also steps down, unless the cell just
                    // above v is empty or a rising ledge.
                    if (x > pX)
                    {
                        switch (map.colLayer.col[pX, pY])
                        {
                            case Map.COL_RISE:
                            case Map.COL_LEDGE_RISE:
                            case Map.COL_TRAPDOOR_RISE:
                                y = pY - 1; //ledgeCheck
                                break;
                            case Map.COL_FALL:
                            case Map.COL_LEDGE_FALL:
                                y = pY + 1; //ledgeCheck
                                break;
                            case Map.COL_TRAPDOOR_FALL:
                                int yn = (int)((v.Y - 1) / Map.CELL_HEIGHT);
                                if (yn < 0 || (map.colLayer.col[x, yn] != Map.COL_NONE && map.colLayer.col[x, yn] != Map.COL_LEDGE_RISE)) //ledgeCheck
                                    y = pY + 1; //ledgeCheck
                                break;
                        }
                    }

                    // Moving left is the mirror case: rising slopes step down, falling slopes and
                    // trapdoors step up, and a rising trapdoor steps down unless the cell above is
                    // empty or a falling ledge.
                    if (x < pX)
                    {
                        switch (map.colLayer.col[pX, pY])
                        {
                            case Map.COL_RISE:
                            case Map.COL_LEDGE_RISE: //ledgeCheck
                                y = pY + 1; //ledgeCheck
                                break;
                            case Map.COL_FALL:
                            case Map.COL_LEDGE_FALL:
                            case Map.COL_TRAPDOOR_FALL:
                                y = pY - 1; //ledgeCheck
                                break;
                            case Map.COL_TRAPDOOR_RISE:
                                int yn = (int)((v.Y - 1) / Map.CELL_HEIGHT);
                                if (yn >= 0 && (map.colLayer.col[x, yn] == Map.COL_NONE || map.colLayer.col[x, yn] == Map.COL_LEDGE_FALL))
                                {}
                                else
                                    y = pY + 1; //ledgeCheck
                                break;
                        }                                  
                    }

                    // A trapdoor tile with empty space above it lands on the top of the chosen
                    // row instead of its slope.
                    switch (last) 
                    {
                        case Map.COL_TRAPDOOR_RISE:
                        case Map.COL_TRAPDOOR_FALL:
                            int yn = (int)((v.Y - 1) / Map.CELL_HEIGHT);
                            if (yn >= 0 && map.colLayer.col[x, yn] == Map.COL_NONE)
                                return y * Map.CELL_HEIGHT; //ledgeCheck
                            break;
                    }
                    // A step off the top or bottom row leaves the grid, so no surface is found.
                    if (y < 0 || y >= map.yUnits * Map.CELLS_PER_UNIT)
                        return v.Y;
                    last = map.colLayer.col[x, y];


                    // For example, COL_RISE in row 3 with xFract 0.25 gives 450 + 150 - 37.5 =
                    // 562.5.
                    switch(last)
                    {
                        case Map.COL_RISE:
                        case Map.COL_LEDGE_RISE:
                        case Map.COL_TRAPDOOR_RISE: //ledgeCheck
                            return y * Map.CELL_HEIGHT + Map.CELL_HEIGHT - xFract * Map.CELL_HEIGHT;
                        case Map.COL_FALL:
                        case Map.COL_LEDGE_FALL:
                        case Map.COL_TRAPDOOR_FALL: //ledgeCheck
                            return y * Map.CELL_HEIGHT + xFract * Map.CELL_HEIGHT;
                        case Map.COL_FULL:
                        case Map.COL_LEDGE:
                            return y * Map.CELL_HEIGHT;
                    }

                }
            }


            // If no surface is found, v.Y is returned unchanged.
            return v.Y;
        }
    }
}
