using Microsoft.Xna.Framework;
using ProjArrow.character;
using ProjArrow.director;
using ProjArrow.map;
using ProjArrow.map.mapGen;
using ProjArrow.monsters;
using Xunit;

namespace ProjArrow.Tests
{
    [Collection("game")]
    public class MapTests
    {
        public MapTests(GameFixture fixture)
        {
            Play.Reset();
        }

        [Fact]
        public void CreateTakesTurnsBetweenTheTwoRoomsWithDoorsWhereTheNodeAsks()
        {
            for (int round = 0; round < 3; round++)
            {
                GameDirector.round = round;
                MapMgr.Create();
                Map map = MapMgr.Map();
                bool stockade = round % 2 == 1;
                Assert.Equal(stockade, map.lDoor[0] && map.rDoor[0]);
                // StartingGrave walls its sides with tile 12; GrassyStockade with 20 and doors (18).
                Assert.Equal(stockade ? MapBuild.TILE_STOCKADE_DOOR : 12, map.colLayer.tile[0, 7].idx);
                Assert.Equal(stockade ? MapBuild.TILE_STOCKADE_DOOR : 12, map.colLayer.tile[map.xUnits * 10 - 1, 7].idx);
                Assert.Equal(stockade ? 0 : 1, map.colLayer.col[0, 7]);
                Assert.False(MapMgr.transMgr.IsActive());
            }
        }

        [Fact]
        public void CharColsFollowTheRulesOfEachCode()
        {
            Map map = Play.FlatMap();
            map.colLayer.col[2, 2] = Map.COL_RISE;
            map.colLayer.col[3, 4] = Map.COL_FALL;
            map.colLayer.col[4, 2] = Map.COL_LEDGE;
            map.colLayer.col[5, 2] = Map.COL_TRAPDOOR_RISE;
            map.colLayer.col[6, 2] = Map.COL_INVIS_WALL;

            // A rising slope is solid below its diagonal, and only to something falling.
            Assert.True(CharCols.TestCol(new Vector2(550, 420), true, false, false));
            Assert.False(CharCols.TestCol(new Vector2(450, 320), true, false, false));
            Assert.False(CharCols.TestCol(new Vector2(550, 420), false, false, false));
            // The comment's example: code 3 in row 4 at xFract 0.4 has its surface at 660.
            Assert.Equal(660, CharCols.GetMinY(new Vector2(680, 650)), 3);
            // A ledge holds only a ledge check; a trapdoor only something falling.
            Assert.False(CharCols.TestCol(new Vector2(900, 350), true, false, false));
            Assert.True(CharCols.TestCol(new Vector2(900, 350), false, true, false));
            Assert.True(CharCols.TestCol(new Vector2(1100, 350), true, false, false));
            Assert.False(CharCols.TestCol(new Vector2(1100, 350), false, true, false));
            // The invisible wall stops all but a wall jump.
            Assert.True(CharCols.TestCol(new Vector2(1300, 350), false, false, false));
            Assert.False(CharCols.TestCol(new Vector2(1300, 350), false, false, true));
            // Off the grid: columns clamp to the wall at the edge, rows below the map are open.
            Assert.True(CharCols.TestCol(new Vector2(-500, 350), false, false, false));
            Assert.False(CharCols.TestCol(new Vector2(1000, 1600), true, true, false));
            Assert.Equal(0, CharCols.GetCol(new Vector2(1000, 1600)));
            // A rising slope in the top row steps up off the grid, where there is no surface.
            map.colLayer.col[7, 0] = Map.COL_RISE;
            Assert.Equal(50, CharCols.GetLedgeY(new Vector2(1450, 50), new Vector2(1650, 50)));
            Assert.Equal(Play.FLOOR, CharCols.GetGround(new Vector2(1500, 300)));
        }

        [Fact]
        public void RunningOutOfTheLeftDoorComesInAtTheRightOneWithTheFade()
        {
            GameDirector.round = 1;
            MapMgr.Create();
            Character player = CharMgr.character[0];
            player.Init(MonsterCatalog.ARROWHEAD, new Vector2(20, Play.FLOOR), 0, 0, Characters.FRIENDLY_TEAM);
            player.keys.keyLeftRun = true;
            Game1.frameTime = Play.DT;

            MapMgr.Update();
            Assert.True(MapMgr.transMgr.GetMoveLeft(player));
            MapMgr.Update();
            Assert.Equal(MapMgr.Map().xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH - 64, player.loc.X);
            Assert.True(MapMgr.transMgr.GetDrawOther());
            Assert.True(MapMgr.transMgr.GetMoveLeft(player));
            Assert.True(MapMgr.transMgr.GetMainAlpha() < 0.1f);

            player.keys.Clear();
            for (int i = 0; i < 62; i++)
                MapMgr.Update();
            Assert.False(MapMgr.transMgr.IsActive());
            Assert.Equal(1, MapMgr.transMgr.GetMainAlpha());
        }
    }
}
