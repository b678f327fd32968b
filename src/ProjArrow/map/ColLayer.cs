namespace ProjArrow.map
{
    /// <summary>
    /// A map's grid of cells: col holds the Map.COL_ collision codes, tile the sheet 3 tile drawn
    /// in each cell (idx -1: none). Rows run to twice the map's height, as CharCols and
    /// Map.DrawCol read them.
    /// </summary>
    public class ColLayer
    {
        public struct Tile
        {
            public int idx;
        }

        public int[,] col;
        public Tile[,] tile;
        public float depth;

        public ColLayer(int xUnits, int yUnits)
        {
            int w = xUnits * Map.CELLS_PER_UNIT;
            int h = yUnits * Map.CELLS_PER_UNIT * 2;
            col = new int[w, h];
            tile = new Tile[w, h];
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                    tile[x, y].idx = -1;
        }
    }
}
