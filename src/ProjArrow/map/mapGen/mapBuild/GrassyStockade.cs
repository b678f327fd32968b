/*
 * Builds a walled arena map from a MapGenNode by stamping tiles with SetTile in layers, where
 * later calls overwrite earlier ones. The layers are the border rows and stockade side walls, 50
 * random ledges, a small wood landing, then door openings in each side wall listed by lDoor and
 * rDoor, and finally the background from MakeCopseBG.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using ProjArrow;
using ProjectTower.texturesheet;

namespace ProjArrow.map.mapGen.mapBuild
{
  public class GrassyStockade : MapBuild
  {
    public override Map BuildMap(MapGenNode mapGenNode)
    {
      Map ret = new Map(mapGenNode);

      for (int a = 0; a < ret.xUnits * Map.CELLS_PER_UNIT; a++)
      {
        // The top row is an invisible wall with tile -1; the bottom two rows are an earth and
        // grass floor.
        SetTile(ret, a, 0, -1, Map.COL_INVIS_WALL);
        SetTile(ret, a, ret.yUnits * Map.CELLS_PER_UNIT - 1, TILE_EARTH, Map.COL_FULL);

        SetTile(ret, a, ret.yUnits * Map.CELLS_PER_UNIT - 2, TILE_GRASS, Map.COL_FULL);
      }

      // Stops one short of the bottom row, leaving the earth tile there.
      for (int a = 0; a < ret.yUnits * Map.CELLS_PER_UNIT - 1; a++)
      {
        SetTile(ret, 0, a, TILE_STOCKADE, Map.COL_FULL);
        SetTile(ret, ret.xUnits * Map.CELLS_PER_UNIT - 1, a, TILE_STOCKADE, Map.COL_FULL);
      }

      for (int a = 0; a < 50; a++)
      {
        // Ledges skip the side columns and the top two rows; positions can repeat, so there may be
        // fewer than 50 distinct ledges.
        int x = Rand.GetRandomInt(1, ret.xUnits * Map.CELLS_PER_UNIT - 1);
        int y = Rand.GetRandomInt(2, ret.yUnits * Map.CELLS_PER_UNIT - 2);

        SetTile(ret, x, y, TILE_PLAT, Map.COL_LEDGE);
      }

      //landing for the egress

      for (int x = ret.xUnits * 5 - 1; x < ret.xUnits * 5 + 1; x++)
      {
        // Fills the 2-by-2 cells from xUnits*5-1 to xUnits*5 and from yUnits*5-1 to yUnits*5 with
        // solid wood.
        for (int y = ret.yUnits * 5 - 1; y < ret.yUnits * 5 + 1; y++)
        {
          SetTile(ret, x, y, TILE_WOOD, Map.COL_FULL);
        }
      }

      if (mapGenNode.lDoor != null)
      {
        int sDoorY = -1;
        for (int a = 0; a < mapGenNode.lDoor.Length; a++)
        {
          if (mapGenNode.lDoor[a])
          {
            // Remembers the first door unit; each door unit gets a passable door tile three cells
            // above its bottom edge, with a solid wood step under it.
            if (sDoorY == -1) sDoorY = a;
            SetTile(ret, 0, (a + 1) * Map.CELLS_PER_UNIT - 3, TILE_STOCKADE_DOOR, Map.COL_NONE);
            SetTile(ret, 0, (a + 1) * Map.CELLS_PER_UNIT - 2, TILE_WOOD, Map.COL_FULL);
          }
        }
        // The invisible wall fills the column from the top down to 5 or more cells above the first
        // door unit's bottom edge. If lDoor has no true entry, sDoorY stays -1, the bound goes
        // negative and nothing is filled.
        sDoorY = (sDoorY + 1) * Map.CELLS_PER_UNIT - Rand.GetRandomInt(5, 9);
        for (int a = 0; a < sDoorY; a++)
        {
          SetTile(ret, 0, a, -1, Map.COL_INVIS_WALL);
        }
      }

      if (mapGenNode.rDoor != null)
      {
        int sDoorY = -1;
        for (int a = 0; a < mapGenNode.rDoor.Length; a++)
        {
          if (mapGenNode.rDoor[a])
          {
            if (sDoorY == -1) sDoorY = a;
            SetTile(ret, ret.xUnits * Map.CELLS_PER_UNIT - 1, (a + 1) * Map.CELLS_PER_UNIT - 3, TILE_STOCKADE_DOOR, Map.COL_NONE);
            SetTile(ret, ret.xUnits * Map.CELLS_PER_UNIT - 1, (a + 1) * Map.CELLS_PER_UNIT - 2, TILE_WOOD, Map.COL_FULL);
          }
        }
        // Same as the left side, applied to the right column.
        sDoorY = (sDoorY + 1) * Map.CELLS_PER_UNIT - Rand.GetRandomInt(5, 9);
        for (int a = 0; a < sDoorY; a++)
        {
          SetTile(ret, ret.xUnits * Map.CELLS_PER_UNIT - 1, a, -1, Map.COL_INVIS_WALL);
        }
      }

      MakeCopseBG(ret);

      return ret;
    }
  }

}
