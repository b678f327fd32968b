/*
 * Holds global state for a full-screen burst shader: a center in 0..1 screen coordinates, a
 * strength that counts down each frame, and a blast flag. SetBurst records a burst, Update decays
 * its strength by the frame time, and CompleteBurstEffect passes the center and half the strength
 * to the shader while drawing a render target over the whole screen. Init must run before
 * CompleteBurstEffect, because the effect is loaded there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ProjArrow.draw
{
    public class FXDraw
    {
        public const int FX_NONE = 0;
        public const int FX_BURST = 1;
        public static int mode;

        public static Vector2 burstVec;
        public static float burstVal;
        public static bool burstBlast;

        public static Effect burstEffect;

        public static void Init( ContentManager Content )
        {
            burstEffect = Content.Load<Effect>("fx/burst");
        }

        public static void Update()
        {
            if (burstVal > 0)
            {
                burstVal -= Game1.frameTime;
                // Clamps to zero so a large frame step cannot leave a negative strength.
                if (burstVal < 0)
                    burstVal = 0;
            }

        }

        public static void SetBurst( Vector2 loc, float val )
        {
            // Ignores points within 60 pixels of the top or left edge or off screen; (400,300) on
            // an 800x600 screen becomes (0.5,0.5).
            if (loc.X > 60 && loc.Y > 60 && loc.X < ScrollManager.screenSize.X && loc.Y < ScrollManager.screenSize.Y)
            {
                SetBurst(loc / ScrollManager.screenSize, val, false);
            }
        }
        public static void SetBurst(Vector2 loc, float val, bool blast)
        {
            burstVec = loc;
            burstVal = val;
            burstBlast = blast;
        }

        internal static void CompleteBurstEffect( RenderTarget2D burstTarg )
        {
            burstEffect.Parameters["centerX"].SetValue(burstVec.X);
            burstEffect.Parameters["centerY"].SetValue(burstVec.Y);
            burstEffect.Parameters["val"].SetValue(burstVal * 0.5f);
            
            SpriteTools.BeginAlpha(burstEffect);
            SpriteTools.sprite.Draw(burstTarg, new Rectangle(0, 0, (int)ScrollManager.screenSize.X, (int)ScrollManager.screenSize.Y), Color.White);
            SpriteTools.End();
        }
    }
}
