using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SheetEdit;

namespace ProjectTower.texturesheet
{
    /// <summary>
    /// The texture sheets by the index the drawing code uses: 1 effects and particles, 3 map
    /// tiles, 4 forest, 5 fog, and the monster sheets by Monster.texIdx. Sheet i is the texture
    /// gfx/sheet{i} with its cells in Content/gfx/sheet{i}.txt.
    /// </summary>
    public class Textures
    {
        public static readonly int[] SHEETS = { 1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 14, 15 };

        public static TextureSheet[] tex;

        public static void Init(ContentManager content)
        {
            tex = new TextureSheet[16];
            foreach (int i in SHEETS)
            {
                using (StreamReader cells = new StreamReader(TitleContainer.OpenStream(Path.Combine(content.RootDirectory, "gfx", "sheet" + i + ".txt"))))
                {
                    tex[i] = new TextureSheet(content.Load<Texture2D>("gfx/sheet" + i), cells);
                }
            }
        }
    }
}
