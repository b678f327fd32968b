/*
 * Builds the starting map: a grass-topped floor, rock side walls, and an earth ridge whose height
 * random-walks from 0 to 3 over two-cell columns and tapers at the right edge. Each column adds
 * foreground grass-block segments and slope corners, then round modulo 3 adds ledge platforms, and
 * a copse background comes last.
 */
using ProjArrow.director;
using Microsoft.Xna.Framework;

namespace ProjArrow.map.mapGen.mapBuild
{
	public class StartingGrave : MapBuild
	{
		public override Map BuildMap(MapGenNode mapGenNode)
		{
			Map map = new Map(mapGenNode);

			//Ground
			for (int x = 0; x < map.xUnits * Map.CELLS_PER_UNIT; x++)
			{
				// The top row gets -1, the index the round walls below treat as empty.
				SetTile(map, x, 0, -1, Map.COL_INVIS_WALL);
				SetTile(map, x, map.yUnits * Map.CELLS_PER_UNIT - 1, TILE_EARTH, Map.COL_FULL);
				SetTile(map, x, map.yUnits * Map.CELLS_PER_UNIT - 2, TILE_GRASS, Map.COL_FULL);
			}

			// BG all walls
			for (int y = 0; y < map.yUnits * Map.CELLS_PER_UNIT - 1; y++)
			{
				SetTile(map, 0, y, TILE_ROCK, Map.COL_FULL); // a backwall
				SetTile(map, map.xUnits * Map.CELLS_PER_UNIT - 1, y, TILE_ROCK, Map.COL_FULL);
			}

			//Sewer wall square
			int height = 0;
			// Each step covers columns x and x+1, and preHeight is kept so the corners and the
			// middle segment can compare against the previous column.
			for (int x = 2; x < map.xUnits * Map.CELLS_PER_UNIT - 2; x += 2)
			{
				int preHeight = height;
				if (height < 3 && Rand.CoinToss(0.75f))
					height += 1;

				if (height > 0 && Rand.CoinToss(0.5f))
					height -= 1;

				// In the last eight columns the walk is forced one step down from preHeight so the
				// ridge ends near the floor; for example, preHeight 2 gives 1 whatever the coin
				// tosses did.
				if (x >= map.xUnits * Map.CELLS_PER_UNIT - 8)
				{
					if (preHeight > 0)
						height = preHeight - 1;
					else if (height > 0)
						height -= 1;
				}

				bool isFirstLine = true;
				// Runs from the column's top row to the map bottom and overwrites the floor rows,
				// with only the first row as grass.
				for (int y = map.yUnits * Map.CELLS_PER_UNIT - 2 - height; y < map.yUnits * Map.CELLS_PER_UNIT; y++)
				{
					SetTile(map, x, y, isFirstLine? TILE_GRASS : TILE_EARTH, Map.COL_FULL);
					SetTile(map, x + 1, y, isFirstLine? TILE_GRASS : TILE_EARTH, Map.COL_FULL);
					isFirstLine = false;
				}

				// Top
				AddSeg(map, Layer.FORE,
					new Vector2(x * Map.CELL_WIDTH + 240f, (map.yUnits * Map.CELLS_PER_UNIT - 2 - height) * Map.CELL_HEIGHT + 240f),
					new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_GRASSBLOCK);
				
				if (height == 3)
				{
					AddSeg(map, Layer.FORE,
						new Vector2(x * Map.CELL_WIDTH + 240f, (map.yUnits * Map.CELLS_PER_UNIT - 2 - height) * Map.CELL_HEIGHT + 480f),
						new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_GRASSBLOCK);
				}
				// Middle
				AddSeg(map, Layer.FORE,
					((new Vector2(x * Map.CELL_WIDTH + 240f, (map.yUnits * Map.CELLS_PER_UNIT - 2 - height) * Map.CELL_HEIGHT + 240f)
						+ new Vector2((x - 2) * Map.CELL_WIDTH + 240f, (map.yUnits * Map.CELLS_PER_UNIT - 2 - preHeight) * Map.CELL_HEIGHT + 240f))
					/ 2f),
					new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, FOREST_GRASSBLOCK);

				// Corners
				if (height > preHeight)
					SetTile(map, x, (map.yUnits * Map.CELLS_PER_UNIT - 2 - height) + 0, TILE_EARTH_DUP, Map.COL_RISE);

				// A drop places the fall corner one row above the new top, which is the previous
				// column's top row.
				if (height < preHeight)
					SetTile(map, x, (map.yUnits * Map.CELLS_PER_UNIT - 2 - height) - 1, TILE_EARTH_DDOWN, Map.COL_FALL);
			}

			// Round 0 mod 3 adds nothing, and only cells whose collision index is still -1 become
			// ledges, so the ridge and walls stay as built.
			switch (GameDirector.round % 3)
			{
				case 1:
					// Builds two 2-wide, 4-tall ledge stacks at x 4..5 and at W-6..W-5, where W is
					// the width in cells, so W 32 gives 26..27.
					for (int xunit = 0; xunit < 2; xunit++)
						for (int x = ((xunit == 0)? 4 : map.xUnits * Map.CELLS_PER_UNIT - (2 + 4)); x < ((xunit == 0)? 4 : map.xUnits * Map.CELLS_PER_UNIT - (2 + 4)) + 2; x++)
							for (int y = map.yUnits * Map.CELLS_PER_UNIT - 2; y > map.yUnits * Map.CELLS_PER_UNIT - 2 - 4; y--)
								if (map.colLayer.tile[x, y].idx == -1)
									SetTile(map, x, y, TILE_PLAT, Map.COL_LEDGE);

					break;
				case 2:
					for (int x = map.xUnits * Map.CELLS_PER_UNIT / 2 - 3; x < map.xUnits * Map.CELLS_PER_UNIT / 2 + 3; x++)
						for (int y = map.yUnits * Map.CELLS_PER_UNIT - 2; y > map.yUnits * Map.CELLS_PER_UNIT - 2 - 5; y--)
							if (map.colLayer.tile[x, y].idx == -1)
								SetTile(map, x, y, TILE_PLAT, Map.COL_LEDGE);

					break;
			}

			MakeCopseBG(map);
			return map;
		}
	}
}
