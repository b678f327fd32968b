/*
 * Holds one area's collision grid, ten layers and door flags, all built from a generator node, and
 * draws and tests against that grid. Geometry is cell based: a cell is 200 by 150 world units and
 * a unit is 10 cells per axis, so the map covers 2000·xUnits by 1500·yUnits. GetTL and GetBR widen
 * those bounds for the first two layers. DrawCol paints the collision types as an overlay, and
 * TestCol reports whether a point lands in a solid cell. DrawBack and DrawFore draw tiles from
 * texture sheet 3 for cells that carry a tile index.
 */
using SheetEdit;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow;
using ProjArrow.draw;

using ProjectTower;

namespace ProjArrow.map
{
    // class that represents a map example
    public class Map
    { // class that defines a whole area map
        
        // collision types
        public const int COL_NONE = 0;
        /// <summary>
        /// Codes stored in colLayer.col. DrawCol draws each one differently, while TestCol treats
        /// only COL_FULL, and points off the map, as solid.
        /// </summary>
        public const int COL_FULL = 1;
        public const int COL_RISE = 2;
        public const int COL_FALL = 3;
        public const int COL_SPIKES = 4;
        public const int COL_LEDGE = 5;
        public const int COL_LEDGE_RISE = 6;
        public const int COL_LEDGE_FALL = 7;
        public const int COL_TRAPDOOR_RISE = 8;
        public const int COL_TRAPDOOR_FALL = 9;
        public const int COL_INVIS_WALL = 10;

        /// <summary>
        /// World size of one cell. Every conversion here between cell indices and world positions
        /// multiplies or divides by these.
        /// </summary>
        public const float CELL_WIDTH = 200;
        public const float CELL_HEIGHT = 150;

        public const int ICELL = 64;
        /// <summary>
        /// A unit is a 10 by 10 block of cells, so xUnits 2 means 20 columns and 4000 world units
        /// of width.
        /// </summary>
        public const int CELLS_PER_UNIT = 10;
        public const int MAX_UNITS = 2;
        public ColLayer colLayer;
        public Layer[] layer;
        /// <summary>
        /// Map size in units, copied from the generator node; every loop bound here is these times
        /// CELLS_PER_UNIT.
        /// </summary>
        public int xUnits = 1;
        public int yUnits = 1;
        public int background = -1;
        public float delta;
        public float brite;
        public float glowBrite;

        //0,0 = upper left
        private int actorIdx;

        public int worldX;
        public int worldY;

        public bool isLoaded = false;

        /// <summary>
        /// Door flags for the left and right sides, copied from the generator node along with their
        /// lengths.
        /// </summary>
        public bool[] lDoor;
        public bool[] rDoor;
        public int group;

        /// <summary>
        /// The door arrays are copied element by element into new arrays, so later changes to the
        /// node's arrays do not reach this map.
        /// </summary>
        public Map(MapGenNode mapGenNode)
        {//constructor for map being created straight from automatic map generator
            xUnits = mapGenNode.w;
            yUnits = mapGenNode.h;
            worldX = mapGenNode.x;
            worldY = mapGenNode.y;

            // The collision grid is sized from the unit counts and placed at depth 1.
            colLayer = new ColLayer(xUnits, yUnits);
            colLayer.depth = 1;

            // Ten layers, each built with its own index 0 to 9.
            layer = new Layer[10];
            for (int i = 0; i < layer.Length; i++)
            {
                layer[i] = new Layer(i);

            }
            lDoor = new bool[mapGenNode.lDoor.Length];
            for(int i = 0; i < lDoor.Length;i++){
                lDoor[i] = mapGenNode.lDoor[i];
            }
            rDoor = new bool[mapGenNode.rDoor.Length];
            for (int i = 0; i < rDoor.Length; i++)
            {
                rDoor[i] = mapGenNode.rDoor[i];
            }
            group = mapGenNode.group;


            // Brightness starts at full, and delta and glowBrite keep their zero defaults.
            brite = 1;
        }

        /// <summary>
        /// Layer 0 gets 1.5, layer 1 gets 1.25, and every other index, including ones out of range,
        /// gets 1.
        /// </summary>
        private float SFac(int layer)
        { // only the far layers recede
            switch (layer)
            {
                case 0:
                    return 1.5f;
                case 1:
                    return 1.25f;

                default:
                    return 1;
            }


        }
        public Vector2 GetTL(int layer)
        { /*tricky-- the top left changes depending on the layer 
            scale because of how much the camera affects it*/
            Vector2 mapCenter = new Vector2(xUnits * CELLS_PER_UNIT * CELL_WIDTH, yUnits * CELLS_PER_UNIT * CELL_HEIGHT) / 2;//look for the center of the map
            // The map size times half the factor is taken from the centre. For a 1 by 1 map the
            // size is 2000 by 1500 and the centre is 1000, 750. Layer 0 moves back 1500, 1125 to
            // give -500, -375, and layers 2 and up give 0, 0.
            Vector2 distToMoveBack = new Vector2(xUnits * CELLS_PER_UNIT * CELL_WIDTH, yUnits * CELLS_PER_UNIT * CELL_HEIGHT) * (SFac(layer)/2);
            return mapCenter - distToMoveBack;
        }
        /// <summary>
        /// Uses the same centre and distance as GetTL, but adds them. For a 1 by 1 map, layer 0
        /// gives 2500, 1875 and layers 2 and up give 2000, 1500.
        /// </summary>
        public Vector2 GetBR(int layer)
        { //same but for bottom right
            Vector2 mapCenter = new Vector2(xUnits * CELLS_PER_UNIT * CELL_WIDTH, yUnits * CELLS_PER_UNIT * CELL_HEIGHT) / 2;//look for the center of the map
            Vector2 distToMoveBack = new Vector2(xUnits * CELLS_PER_UNIT * CELL_WIDTH, yUnits * CELLS_PER_UNIT * CELL_HEIGHT) * (SFac(layer) / 2);
            return mapCenter + distToMoveBack;
        }

        /// <summary>
        /// Debug overlay. Each collision cell becomes a half transparent rectangle stretched from
        /// the 1x1 nullTex source: red for solid types, green for ledges and trapdoors. Sizes are
        /// scaled by the FAR canned depth, the same factor the tile drawing uses.
        /// </summary>
        public void DrawCol()
        {
            // Columns run over xUnits·10 cells and rows over twice yUnits·10, so colLayer.col is
            // indexed up to that many rows. The variable i is X and j is Y.
            for (int i = 0; i < xUnits * CELLS_PER_UNIT; i++)
            {//draws the wireframe representation of collidable surfaces on the map
                for (int j = 0; j < yUnits * CELLS_PER_UNIT * 2; j++)
                {
                    // Empty cells draw nothing.
                    if (colLayer.col[i, j] == COL_NONE)
                    {
                    }
                    else if (colLayer.col[i, j] == COL_FULL)
                    {
                        // Solid cell: a full red block whose corner is the cell's top-left.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(1, 0, 0, .5f),
                            0,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                    else if (colLayer.col[i, j] == COL_RISE)
                    {

                        // Rising slope: a bar a tenth of the cell height, anchored at the
                        // bottom-left and turned by a negative angle so it climbs to the right.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, (j + 1) * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(1, 0, 0, .5f),
                            -.47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                    else if (colLayer.col[i, j] == COL_FALL)
                    {
                        // Falling slope: the same thin bar, anchored at the top-left and turned
                        // the other way so it drops to the right.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(1, 0, 0, .5f),
                            .47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }

                    else if (colLayer.col[i, j] == COL_LEDGE)
                    {
                        // Flat ledge: a thin green bar along the top of the cell.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            0,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                    else if (colLayer.col[i, j] == COL_LEDGE_RISE)
                    {
                        // Ledge slopes repeat the rise and fall geometry in green.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, (j + 1) * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            -.47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                    else if (colLayer.col[i, j] == COL_LEDGE_FALL)
                    {
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            .47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }

                    else if (colLayer.col[i, j] == COL_TRAPDOOR_RISE)
                    {
                        // Trapdoors draw two bars. This one is the flat top bar, and the rising
                        // kind adds a climbing bar from the bottom-left.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            0,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, (j + 1) * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            -.47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);

                    }
                    else if (colLayer.col[i, j] == COL_TRAPDOOR_FALL)
                    {
                        // The falling trapdoor pairs the flat bar with a falling bar from the same
                        // top-left corner.
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            0,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(0, 1, 0, .5f),
                            .47f,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT * .1f) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                    else
                    { // spikes, invisible walls and any other type are drawn as full blocks
                        SpriteTools.sprite.Draw(Game1.nullTex,
                            ScrollManager.GetScreenLoc(new Vector2(i * CELL_WIDTH, j * CELL_HEIGHT)),
                            new Rectangle(0, 0, 1, 1),
                            new Color(1, 0, 0, .5f),
                            0,
                            new Vector2(0, 0),
                            new Vector2(CELL_WIDTH, CELL_HEIGHT) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            SpriteEffects.None, 1);
                    }
                }
            }
        }
        public bool TestCol(Vector3 loc)
        { // test to see if the point represented in loc param collides with anything on this map
            // Z is ignored. Cell indices are the world position divided and rounded down, so X
            // 450 gives column 2, Y 320 gives row 2 and X -50 gives column -1.
            int cellLocX = (int)System.Math.Floor(loc.X / CELL_WIDTH);
            int cellLocY = (int)System.Math.Floor(loc.Y / CELL_HEIGHT);

            // Any point outside the column range or the yUnits·10 row range reports a hit, so a
            // point just past any edge counts as a collision.
            if (cellLocX < 0 || cellLocY < 0 || cellLocX >= xUnits * CELLS_PER_UNIT || cellLocY >= yUnits * CELLS_PER_UNIT)
            {
                return true; // off map.. AUTO COLLIDE
            }

            // Only fully solid cells collide; slopes, ledges, trapdoors, spikes and invisible
            // walls all return false.
            if (colLayer.col[cellLocX, cellLocY] == COL_FULL)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Draws each cell's tile index from sheet 3 at the FAR canned depth scale with the given
        /// alpha. The offset is added in world space before the screen conversion. Here r walks
        /// columns (X) and c walks rows (Y) from bottom to top, so within a column each tile is
        /// submitted after the one below it. Cells with idx -1 or lower are skipped.
        /// </summary>
        internal void DrawBack(Vector2 offset, float alpha)
        {
            // only collideable tiles actually supply tilesheet tiles
            for (int r = 0; r < (xUnits * CELLS_PER_UNIT); r++)
            {
                // reverse iterate
                for (int c = (yUnits * CELLS_PER_UNIT) - 1; c >= 0; c--)
                {
                    if (colLayer.tile[r, c].idx > -1)
                    {
                        ProjectTower.texturesheet.Textures.tex[3].Draw(
                            ScrollManager.GetScreenLoc(new Vector2(r * CELL_WIDTH, c * CELL_HEIGHT) + offset),
                            colLayer.tile[r, c].idx,
                            new Vector2(1, 1) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                            0, 1, 1, 1, alpha
                            );
                    }
                }
            }
        }

        /// <summary>
        /// Covers the same cells as DrawBack, but reads the sprite entry of each cell's tile. It
        /// draws only when that entry's flags equal 1, and then it draws the entry's attach index,
        /// not the tile's own index.
        /// </summary>
        internal void DrawFore(Vector2 offset, float alpha)
        {
            // only collideable tiles actually supply tilesheet tiles
            for (int r = 0; r < (xUnits * CELLS_PER_UNIT); r++)
            {
                // reverse iterate
                for (int c = (yUnits * CELLS_PER_UNIT) - 1; c >= 0; c--)
                {
                    if (colLayer.tile[r, c].idx > -1)
                    {
                        // The tile index goes straight into sheet 3's cell array, so it must be a
                        // valid cell there.
                        SheetEdit.TextureSheet.XSprite sx = ProjectTower.texturesheet.Textures.tex[3].cell[colLayer.tile[r, c].idx];
                        // Any flag value other than 1 draws nothing for this cell.
                        switch (sx.flags)
                        {
                            case 1:
                                ProjectTower.texturesheet.Textures.tex[3].Draw(
                                    ScrollManager.GetScreenLoc(new Vector2(r * CELL_WIDTH, c * CELL_HEIGHT) + offset),
                                    sx.attach,
                                    new Vector2(1, 1) * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR],
                                    0, 1, 1, 1, alpha
                                    );
                                break;
                        }
                    }
                }
            }
        }
    }
}
