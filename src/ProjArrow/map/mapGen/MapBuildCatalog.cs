/*
 * Static registry of map builders. Init fills a two-entry array indexed by the constants, and it
 * must run before mapBuild is read, which is null until then.
 */
namespace ProjArrow.map.mapGen
{
    public class MapBuildCatalog
    {
        public const int MAP_BUILD_GRASSY_STOCKADE = 0;
        public const int MAP_BUILD_STARTING_GRAVE = 1;

        public static ProjArrow.map.mapGen.MapBuild[] mapBuild;
        public static void Init()
        {
            mapBuild = new ProjArrow.map.mapGen.MapBuild[2];
            mapBuild[MAP_BUILD_GRASSY_STOCKADE] = new ProjArrow.map.mapGen.mapBuild.GrassyStockade();
            mapBuild[MAP_BUILD_STARTING_GRAVE] = new ProjArrow.map.mapGen.mapBuild.StartingGrave();
        }
    }
}
