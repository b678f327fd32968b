/*
 * Exposes a static array of loot entries, with an Init method whose body is empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjArrow.loot
{
    public class LootCatalog
    {
        public static LootBase[] catalog;

        public static void Init()
        {
        }

    }
}
