using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectTower.hud;
using Xunit;

namespace ProjArrow.Tests
{
    [Collection("game")]
    public class SharedTests
    {
        [Fact]
        public void ScrollManagerPutsScrollAtTheCentreAndGetRealLocUndoesIt()
        {
            // scroll is the world point drawn at the screen centre, (640, 360).
            ScrollManager.scroll = new Vector2(1000, 500);
            ScrollManager.zoom = -10;
            ScrollManager.UpdateCannedValues();
            Assert.Equal(new Vector2(640, 360), ScrollManager.GetScreenLoc(new Vector2(1000, 500)));

            // A far layer moves less across the screen than the play plane, a near one more.
            float play = ScrollManager.GetScreenLoc(new Vector2(1100, 500), 0).X - 640;
            // Positive depth is further than the play plane (0), negative is nearer.
            float far = ScrollManager.GetScreenLoc(new Vector2(1100, 500), 20).X - 640;
            float near = ScrollManager.GetScreenLoc(new Vector2(1100, 500), -5).X - 640;
            Assert.True(0 < far && far < play && play < near);

            // Zooming out (CamMgr eases to -15) shrinks the play plane's canned scale.
            float size = ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR];
            ScrollManager.zoom = -15;
            ScrollManager.UpdateCannedValues();
            Assert.True(ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR] < size);
            Assert.Equal(ScrollManager.GetSize(0), ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]);

            Vector2 world = new Vector2(1234, 567);
            // GetRealLoc undoes GetScreenLoc at the same depth to two decimals.
            Vector2 back = ScrollManager.GetRealLoc(ScrollManager.GetScreenLoc(world, 3), 3);
            Assert.Equal(world.X, back.X, 2);
            Assert.Equal(world.Y, back.Y, 2);
            // ScrollManager is static and shared by the collection, so zoom is restored to -10.
            ScrollManager.zoom = -10;
            ScrollManager.UpdateCannedValues();
        }

        [Fact]
        public void RandKeepsItsBounds()
        {
            HashSet<int> seen = new HashSet<int>();
            // 2000 draws show GetRandomInt's upper bound is exclusive: 9..12 gives only 9, 10 and
            // 11.
            for (int i = 0; i < 2000; i++)
            {
                seen.Add(Rand.GetRandomInt(9, 12));
                float f = Rand.GetRandomFloat(-2, 3);
                Assert.InRange(f, -2, 3);
                // CoinToss(0) never comes up true and CoinToss(1) always does.
                Assert.False(Rand.CoinToss(0));
                Assert.True(Rand.CoinToss(1));
            }
            Assert.Equal(new HashSet<int> { 9, 10, 11 }, seen);
        }

        [Fact]
        public void FittedTextTakesTheTintAndOnlyIconsStayWhite()
        {
            GraphicsDevice device = GameFixture.game.GraphicsDevice;
            RenderTarget2D target = new RenderTarget2D(device, 100, 100);
            Color[] pixel = new Color[1];
            // A digit takes the tint; the icon character CHAR_B stays white whatever the tint.
            foreach (char glyph in new[] { '6', Text.CHAR_B })
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                SpriteTools.BeginAlpha();
                Text.DrawText(new System.Text.StringBuilder(glyph.ToString()), new Vector2(10, 50), Color.Black, 1, 0, 1000);
                SpriteTools.End();
                device.SetRenderTarget(null);
                target.GetData(0, new Rectangle(30, 50, 1, 1), pixel, 0, 1);
                Assert.Equal(glyph == '6' ? Color.Black : Color.White, pixel[0]);
            }
        }
    }
}
