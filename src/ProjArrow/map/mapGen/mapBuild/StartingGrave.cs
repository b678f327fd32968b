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
			for (int x = 0; x < map.xUnits * 10; x++)
			{
				// The top row gets -1, the index the round walls below treat as empty.
				SetTile(map, x, 0, -1, 10);
				SetTile(map, x, map.yUnits * 10 - 1, 4, 1);
				SetTile(map, x, map.yUnits * 10 - 2, 2, 1);
			}

			// BG all walls
			for (int y = 0 * 10; y < map.yUnits * 10 - 1; y++)
			{
				// The walls stop one row short, leaving the bottom row as ground.
				SetTile(map, 0 * 10, y, 12, 1); // 12 is a backwall
				SetTile(map, map.xUnits * 10 - 1, y, 12, 1);
			}

			//Sewer wall square
			int height = 0;
			for (int x = 2; x < map.xUnits * 10 - 2; x += 2)
			{
				int preHeight = height;
				// Blocks are two tiles wide; height stays 0 to 3, and a rise and fall in one pass
				// cancel.
				if (height < 3 && Rand.CoinToss(0.75f))
					height += 1;

				if (height > 0 && Rand.CoinToss(0.5f))
					height -= 1;

				// Near the right wall height is forced down, so the row steps back toward the
				// ground.
				if (x >= map.xUnits * 10 - 8)
				{
					if (preHeight > 0)
						height = preHeight - 1;
					else if (height > 0)
						height -= 1;
				}

				bool isFirstLine = true;
				for (int y = map.yUnits * 10 - 2 - height; y < map.yUnits * 10; y++)
				{
					SetTile(map, x, y, isFirstLine? 2 : 4, 1);
					SetTile(map, x + 1, y, isFirstLine? 2 : 4, 1);
					isFirstLine = false;
				}

				// Top
				AddSeg(map, 6,
					new Vector2(x * 200f + 240f, (map.yUnits * 10 - 2 - height) * 150f + 240f),
					new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, 0);
				
				if (height == 3)
				{
					AddSeg(map, 6,
						new Vector2(x * 200f + 240f, (map.yUnits * 10 - 2 - height) * 150f + 480f),
						new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, 0);
				}
				// Middle
				AddSeg(map, 6,
					((new Vector2(x * 200f + 240f, (map.yUnits * 10 - 2 - height) * 150f + 240f)
						+ new Vector2((x - 2) * 200f + 240f, (map.yUnits * 10 - 2 - preHeight) * 150f + 240f))
					/ 2f),
					new Vector2(1, 1), Rand.GetRandomFloat(-0.1f, 0.1f), Rand.CoinToss(0.5f), 4, 0);

				// Corners
				if (height > preHeight)
					SetTile(map, x, (map.yUnits * 10 - 2 - height) + 0, 6, 2);

				if (height < preHeight)
					SetTile(map, x, (map.yUnits * 10 - 2 - height) - 1, 8, 3);
			}

			// Round 0 adds nothing; other rounds fill only empty tiles, keeping the blocks.
			switch (GameDirector.round % 3)
			{
				case 1:
					for (int xunit = 0; xunit < 2; xunit++)
						for (int x = ((xunit == 0)? 4 : map.xUnits * 10 - (2 + 4)); x < ((xunit == 0)? 4 : map.xUnits * 10 - (2 + 4)) + 2; x++)
							for (int y = map.yUnits * 10 - 2; y > map.yUnits * 10 - 2 - 4; y--)
								if (map.colLayer.tile[x, y].idx == -1)
									SetTile(map, x, y, 10, 5);

					break;
				case 2:
					for (int x = map.xUnits * 10 / 2 - 3; x < map.xUnits * 10 / 2 + 3; x++)
						for (int y = map.yUnits * 10 - 2; y > map.yUnits * 10 - 2 - 5; y--)
							if (map.colLayer.tile[x, y].idx == -1)
								SetTile(map, x, y, 10, 5);

					break;
			}

			MakeCopseBG(map);
			return map;
		}
	}
}
