using Microsoft.Xna.Framework.Graphics;

namespace ProjArrow
{
    /// <summary>
    /// The game's one SpriteBatch. BeginAlpha takes colours as they are; BeginPMAlpha blends
    /// premultiplied, so a colour whose rgb is not scaled down by its alpha adds light.
    /// </summary>
    public class SpriteTools
    {
        public static SpriteBatch sprite;

        public static void BeginAlpha()
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }

        public static void BeginAlpha(Effect effect)
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, effect);
        }

        public static void BeginPMAlpha()
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        }

        public static void End()
        {
            sprite.End();
        }
    }
}
