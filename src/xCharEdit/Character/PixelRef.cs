/*
 * Pairs a sprite's source rectangle with its origin. The constructor stores both as given, without
 * converting the origin.
 */
namespace xCharEdit.Character
{
    public class PixelRef
    {
        public Microsoft.Xna.Framework.Rectangle srcRect;
        public Microsoft.Xna.Framework.Vector2 origin;

        public PixelRef(Microsoft.Xna.Framework.Rectangle dRect, Microsoft.Xna.Framework.Vector2 relOrigin)
        {
            srcRect = dRect;
            origin = relOrigin;
        }
    }
}
