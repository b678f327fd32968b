using Microsoft.Xna.Framework;
using ProjArrow;
using ProjArrow.director;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjArrow.Tests
{
    /// <summary>
    /// One real Game1 for every test: its first frame loads the content and the catalogs. The
    /// game's state is static, so each test sets up what it needs.
    /// </summary>
    public class GameFixture
    {
        static Game1 game;

        public GameFixture()
        {
            if (game == null)
            {
                game = new Game1();
                game.RunOneFrame();
            }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public static class Play
    {
        /// <summary>
        /// Runs the game's own frame for that many seconds, at 60 frames a second.
        /// </summary>
        public static void Step(float seconds)
        {
            for (float t = 0; t < seconds; t += 1 / 60f)
            {
                Game1.Step(1 / 60f);
                FrameworkDispatcher.Update();
            }
        }
    }
}
