using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow;

namespace SheetEdit
{
    /// <summary>
    /// A texture and the cells cut from it. The cells are read from a plain data file, a line a
    /// cell: index, source rect (x y width height), origin (x y, in sheet coordinates), flags,
    /// attach. Lines that start with # are comments.
    /// </summary>
    public class TextureSheet
    {
        public class XSprite
        {
            public Rectangle srcRect;
            public Vector2 origin;
            public int flags;
            public int attach;
        }

        public Texture2D texture;
        public XSprite[] cell;

        public TextureSheet(Texture2D texture, TextReader cells)
        {
            this.texture = texture;
            List<XSprite> list = new List<XSprite>();
            string line;
            while ((line = cells.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] v = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                int idx = int.Parse(v[0]);
                while (list.Count <= idx)
                    list.Add(null);
                XSprite s = new XSprite();
                s.srcRect = new Rectangle(int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]), int.Parse(v[4]));
                s.origin = new Vector2(float.Parse(v[5], CultureInfo.InvariantCulture), float.Parse(v[6], CultureInfo.InvariantCulture));
                s.flags = int.Parse(v[7]);
                s.attach = int.Parse(v[8]);
                list[idx] = s;
            }
            cell = list.ToArray();
        }

        public Texture2D GetTexture()
        {
            return texture;
        }

        public Rectangle GetSpriteRect(int idx)
        {
            return cell[idx].srcRect;
        }

        public Vector2 GetSpriteOrigin(int idx)
        {
            return cell[idx].origin;
        }

        /// <summary>
        /// Draws a cell about its origin into the open SpriteBatch, tinted by r, g, b, a.
        /// </summary>
        public void Draw(Vector2 loc, int idx, Vector2 scale, float rotation, float r, float g, float b, float a)
        {
            XSprite s = cell[idx];
            SpriteTools.sprite.Draw(texture, loc, s.srcRect, new Color(r, g, b, a), rotation,
                s.origin - new Vector2(s.srcRect.X, s.srcRect.Y), scale, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Draw mirrored left to right; the origin is mirrored with the cell.
        /// </summary>
        public void DrawFlipped(Vector2 loc, int idx, Vector2 scale, float rotation, float r, float g, float b, float a)
        {
            XSprite s = cell[idx];
            Vector2 origin = s.origin - new Vector2(s.srcRect.X, s.srcRect.Y);
            origin.X = s.srcRect.Width - origin.X;
            SpriteTools.sprite.Draw(texture, loc, s.srcRect, new Color(r, g, b, a), rotation,
                origin, scale, SpriteEffects.FlipHorizontally, 1f);
        }
    }
}
