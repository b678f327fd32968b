/*
 * Player inventory as a list of loot, null until something assigns it.
 */
namespace ProjectTower.player
{
    public class PlayerInv
    {
        public System.Collections.Generic.List<ProjArrow.loot.LootBase> inventory;
    }
}
