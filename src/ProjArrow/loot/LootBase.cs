/*
 * Carries one public string field, name, and an empty constructor.
 */
using SheetEdit;

namespace ProjArrow.loot
{
    public class LootBase
    {
        public string name;

        public LootBase()
        {
        }
    }
}
