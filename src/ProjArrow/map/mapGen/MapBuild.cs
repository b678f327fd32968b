/*
 * Builds a walled tile map for a map-gen node and scatters forest scenery over its layers.
 * BuildMap writes the collision layer through SetTile in passes: top row, floor, side walls,
 * random ledges, a central wood block, then the doors the node asks for. Each SetTile overwrites
 * its cell, so later passes win where they overlap. It then calls MakeCopseBG, which places grass
 * blocks, copses, tents, trees and fog as layer segments through AddSeg and AddFog. DoOutline is a
 * border pass with caller-chosen tiles and collisions; BuildMap does not call it.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.map.mapGen
{
    /// <summary>
    /// FOREST_* values are segment indices drawn with texture 4, and GLOW_FOG is drawn with texture
    /// 5. TILE_* values go into the collision layer's tile grid.
    /// </summary>
    public class MapBuild
    {
        public const int TILE_WOOD = 0;
        public const int TILE_GRASS = 2;
        public const int TILE_EARTH = 4;
        public const int TILE_EARTH_DUP = 6;
        public const int TILE_EARTH_DDOWN = 8;
        public const int TILE_PLAT = 10;
        public const int TILE_FRAME = 11;
        public const int TILE_ROCK = 12;
        public const int TILE_ROCK_DUP = 14;
        public const int TILE_ROCK_DDOWN = 16;
        public const int TILE_STOCKADE_DOOR = 18;
        public const int TILE_STOCKADE = 20;
        public const int TILE_INTERIOR = 22;
        public const int TILE_INTERIOR_WALL = 23;

        public const int FOREST_GRASSBLOCK = 0;
        public const int FOREST_GRASS_TOP = 1;
        public const int FOREST_TREE_1 = 2;
        public const int FOREST_TREE_2 = 3;
        public const int FOREST_TREE_3 = 4;
        public const int FOREST_COPSE = 5;
        public const int FOREST_TENT = 6;
        public const int FOREST_ROCKS = 7;

        public const int GLOW_FOG = 0;

        public const int TYPE_FOREST_START = 0;
        public const int TYPE_FOREST_GENERIC = 1;

        /// <summary>
        /// Pass order matters because SetTile overwrites cells. For example, the side walls replace
        /// the top-row and grass-row tiles at the edges, and the doors later replace parts of those
        /// walls.
        /// </summary>
        public virtual Map BuildMap(MapGenNode mapGenNode)
        {
            Map map = new Map(mapGenNode);


            // The grid is xUnits*10 by yUnits*10 tiles. The top row gets no tile (-1) but has
            // collision COL_INVIS_WALL. The bottom two rows are grass over earth with collision
            // COL_FULL.
            for (int i = 0; i < map.xUnits * Map.CELLS_PER_UNIT; i++)
            {
                SetTile(map, i, 0, -1, Map.COL_INVIS_WALL);
                SetTile(map, i, map.yUnits * Map.CELLS_PER_UNIT - 1, TILE_EARTH, Map.COL_FULL);
                SetTile(map, i, map.yUnits * Map.CELLS_PER_UNIT - 2, TILE_GRASS, Map.COL_FULL);
            }

            // The loop stops one short of the last row. With yUnits=2, rows 0 to 18 of both edge
            // columns become stockade, and row 19 keeps its earth tile.
            for (int j = 0; j < map.yUnits * Map.CELLS_PER_UNIT-1; j++)
            {
                SetTile(map, 0, j, TILE_STOCKADE, Map.COL_FULL);
                SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, j, TILE_STOCKADE, Map.COL_FULL);
            }

            // Fifty random platform tiles with collision COL_LEDGE. The lower bounds keep them off the
            // left wall and out of the top two rows.
            for (int i = 0; i < 50; i++)
            {
                // Ledges are placed before the centre block and the doors, so those passes can
                // overwrite them.
                int x = Rand.GetRandomInt(1, map.xUnits * Map.CELLS_PER_UNIT - 1);
                int y = Rand.GetRandomInt(2, map.yUnits * Map.CELLS_PER_UNIT - 2);
                SetTile(map, x, y,TILE_PLAT, Map.COL_LEDGE);
            }


            // xUnits*5 is half the width in tiles, so this fills a 2x2 solid block around the
            // centre. For example, xUnits=4 and yUnits=2 give columns 19-20 and rows 9-10.
            for (int x = map.xUnits * 5 - 1; x < map.xUnits * 5 + 1; x++)
            {
                for (int y = map.yUnits * 5 -1 ; y < map.yUnits * 5 + 1; y++)
                {
                    SetTile(map, x, y, TILE_WOOD, Map.COL_FULL);
                }
            }

            // lDoor[i] puts a door in vertical unit i, at row (i+1)*10-3 with collision COL_NONE. A solid
            // wood tile sits under it. For example, i=0 gives the door at row 7 and the solid tile
            // at row 8.
            if (mapGenNode.lDoor!=null)
            {
                // start holds the index of the first unit that has a door. The wall is cleared
                // from the top down to just above that door.
                int start = -1;
                for (int i = 0; i < mapGenNode.lDoor.Length; i++)
                {
                    if (mapGenNode.lDoor[i]==true)
                    {
                        if (start == -1)
                            start = i;
                        SetTile(map, 0, (i + 1) * Map.CELLS_PER_UNIT - 3, TILE_STOCKADE_DOOR, Map.COL_NONE);
                        SetTile(map, 0, (i + 1) * Map.CELLS_PER_UNIT - 2, TILE_WOOD, Map.COL_FULL);
                    }
                }
                // Rows above a point 5 to 9 rows short of the first door unit's bottom are opened:
                // no tile, collision COL_INVIS_WALL. If no entry is true, start stays -1, the result is
                // negative and nothing is opened.
                start = (start + 1) * Map.CELLS_PER_UNIT - Rand.GetRandomInt(5, 9);

                // For example, a first door in unit 1 with a roll of 6 gives start 14. Rows 0 to
                // 13 of the left column are cleared, above the door at row 17.
                for (int i = 0; i < start; i++)
                {
                    SetTile(map, 0, i, -1, Map.COL_INVIS_WALL);
                }

            }
            // Mirrors the left-door pass on the last column, using rDoor.
            if (mapGenNode.rDoor != null)
            {
                int start = -1;
                for (int i = 0; i < mapGenNode.rDoor.Length; i++)
                {
                    if (mapGenNode.rDoor[i] == true)
                    {
                        if (start == -1)
                            start = i;
                        SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, (i + 1) * Map.CELLS_PER_UNIT - 3, TILE_STOCKADE_DOOR, Map.COL_NONE);
                        SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, (i + 1) * Map.CELLS_PER_UNIT - 2, TILE_WOOD, Map.COL_FULL);
                    }
                }
                start = (start + 1) * Map.CELLS_PER_UNIT - Rand.GetRandomInt(5, 9);

                for (int i = 0; i < start; i++)
                {
                    SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, i, -1, Map.COL_INVIS_WALL);
                }

            }

            MakeCopseBG(map);
            return map;
        }


        /// <summary>
        /// The top row gets the wall tile with ceilingCol, and floor2 fills the row just above the
        /// floor. The side walls stop one row short of the bottom, as in BuildMap.
        /// </summary>
        public void DoOutline(Map map, int ceiling, int ceilingCol, int wall,int wallCol,  int floor, int floorCol,int floor2, int floor2Col)
        {
            for (int i = 0; i < map.xUnits * Map.CELLS_PER_UNIT; i++)
            {
                SetTile(map, i, 0, wall, ceilingCol);
                SetTile(map,i,map.yUnits * Map.CELLS_PER_UNIT-1,floor,floorCol);
                SetTile(map, i, map.yUnits * Map.CELLS_PER_UNIT - 2, floor2, floor2Col);
            }

            for (int i = 0; i < map.yUnits * Map.CELLS_PER_UNIT-1; i++)
            {
                SetTile(map, 0, i, wall, wallCol);
                SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, i, wall, wallCol);
            }
        }


        /// <summary>
        /// Writes one cell's tile index and collision value, with -1 as the tile for an empty cell.
        /// x and y are not range-checked, so they must lie inside the grid.
        /// </summary>
        public void SetTile(Map map, int x, int y, int tile,int col)
        {
            map.colLayer.tile[x, y].idx = tile;
            map.colLayer.col[x, y] = col;
        }


        /// <summary>
        /// Layers 0 to 2 get evenly spaced grass blocks with random copses. FORE gets evenly spaced
        /// tents, and layers 3 to 5 get trees with random gaps and offsets. Ten fog clusters are
        /// then spread over random points.
        /// </summary>
        public void MakeCopseBG(Map map)
        {
            #region make copses
            for (int layer = 0; layer <= 2; layer++)
            {
                Vector2 tl = map.GetTL(layer);
                Vector2 br = map.GetBR(layer);


                // Layers 0 and 1 lift their bottom edge by 300 and 100. On maps three units tall
                // they lift it by 900 and 400 more.
                switch (layer)
                {
                    case 0:
                        br.Y -= 300;
                        if (map.yUnits == 3)
                            br.Y -= 900;
                        break;
                    case 1:
                        br.Y -= 100;
                        if (map.yUnits == 3)
                            br.Y -= 400;
                        break;
                }

                // There are count+1 positions spread evenly from tl.X to br.X inclusive. For
                // example, a width of 2000 gives count 4 and x offsets of 0, 500, 1000, 1500 and
                // 2000.
                int count = (int)((br.X - tl.X) / 500);
                for (int i = 0; i <= count; i++)
                {
                    float x = (float)i / count * (br.X - tl.X) + tl.X;
                    AddSeg(map, layer, new Vector2(x, br.Y - 200), new Vector2(2, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_GRASSBLOCK);

                    if (layer < 2)
                    {
                        // On three-unit-tall maps, copses on layers 0 and 1 are drawn 1.5 times
                        // taller.
                        if (Rand.CoinToss(0.6f))
                            AddSeg(map, layer, new Vector2(x, br.Y - 300), new Vector2(2, 2 * ((map.yUnits == 3) ? 1.5f : 1)), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_COPSE);
                    }
                    else
                    {
                        if (Rand.CoinToss(0.4f))
                            AddSeg(map, layer, new Vector2(x, br.Y - 300), new Vector2(2, 2), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_COPSE);
                    }
                }
            }
            #endregion
            #region make tents
            Vector2 tlTent = map.GetTL(Layer.FORE);
            Vector2 brTent = map.GetBR(Layer.FORE);
            // Tents every 280 across the FORE layer, lifted 90 to 120 above its bottom.
            int tentCount = (int)((brTent.X - tlTent.X) / 280);
            for (int i = 0; i <=tentCount; i++)
            {
                float x = (float)i / tentCount * (brTent.X - tlTent.X) + tlTent.X;
                AddSeg(map, Layer.FORE, new Vector2(x, brTent.Y-Rand.GetRandomFloat(90,120)), new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_TENT);

            }
            #endregion
            #region make trees
            for (int layer = 3; layer <= 5; layer++)
            {
                Vector2 tl = map.GetTL(layer);
                Vector2 br = map.GetBR(layer);
                // Trees are tried every 500 from tl.X, and about 40% of spots stay empty. Each
                // tree shifts 0 to 200 to the right, and its variant is a random offset from
                // FOREST_TREE_1.
                for (float x = tl.X; x < br.X; x += 500)
                {
                    if (Rand.CoinToss(0.6f))
                        AddSeg(map, layer, new Vector2(x+Rand.GetRandomFloat(0,200), br.Y - 300), new Vector2(2f, 2f), Rand.GetRandomFloat(-0.15f, 0.15f), Rand.CoinToss(0.5f), 4, FOREST_TREE_1 + Rand.GetRandomInt(0, 3));
                }
            }
            #endregion
            #region make fog
            // Fog centres use the map's full pixel width, and y runs from half to all of its pixel
            // height.
            for (int i = 0; i < 10; i++)
            {
                AddFog(map, Rand.GetRandomVec2(0, map.xUnits * Map.CELL_WIDTH * Map.CELLS_PER_UNIT, map.yUnits * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT * 0.5f, map.yUnits * Map.CELL_HEIGHT * Map.CELLS_PER_UNIT));
            }
            #endregion
        }

        /// <summary>
        /// tex and idx are passed through unchanged to the layer's own AddSeg.
        /// </summary>
        public void AddSeg(Map map,int layer, Vector2 loc, Vector2 scale, float rotation, bool flip, int tex, int idx)
        {
            map.layer[layer].AddSeg(loc, scale, rotation, flip, tex, idx);
        }

        /// <summary>
        /// Each call adds ten fog pieces within 100 horizontally and 80 vertically of loc. Each
        /// piece gets a random layer index from GetRandomInt(3, 9), a scale of 0.5 to 1 and a small
        /// random rotation.
        /// </summary>
        public void AddFog(Map map, Vector2 loc)
        {
            for (int i = 0; i < 10; i++)
            {
                map.layer[Rand.GetRandomInt(3, 9)].AddSeg(loc+Rand.GetRandomVec2(-100,100,-80,80), new Vector2(1, 1) * Rand.GetRandomFloat(0.5f, 1f), Rand.GetRandomFloat(-0.5f, 0.5f), Rand.CoinToss(0.5f), 5, GLOW_FOG);
            }
        }
    }
}
