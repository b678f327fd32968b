using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow.director;
using ProjArrow.map.mapGen;

namespace ProjArrow.map
{
    /// <summary>
    /// The rooms of the round, the current one, and the room changes between them.
    /// </summary>
    public class MapMgr
    {
        public static Map[] map;
        public static int curMap;
        public static TransitionMgr transMgr = new TransitionMgr();

        /// <summary>
        /// Seconds of play, the clock the fog's shimmer reads.
        /// </summary>
        public static float delta;

        public static Map Map()
        {
            return map[curMap];
        }

        /// <summary>
        /// Builds the round's room. The two builders take turns: the StartingGrave arena on the
        /// first round, the GrassyStockade room, with a door in each side wall, on the next.
        /// </summary>
        public static void Create()
        {
            int build = (GameDirector.round + 1) % 2;
            bool doors = build == MapBuildCatalog.MAP_BUILD_GRASSY_STOCKADE;
            MapGenNode node = new MapGenNode(0, 0, 2, 1, new bool[] { doors }, new bool[] { doors }, 0);
            map = new Map[] { MapBuildCatalog.mapBuild[build].BuildMap(node) };
            curMap = 0;
            transMgr = new TransitionMgr();
            GameInit(map[curMap]);
        }

        public static void GameInit(Map m)
        {
            m.isLoaded = true;
        }

        public static void Update()
        {
            delta += Game1.frameTime;
            transMgr.Update();
        }

        /// <summary>
        /// Behind the play plane: the far layers, then the back tiles. During a room change the
        /// room being left is drawn first at its offset, fading out while the new one fades in.
        /// </summary>
        public static void DrawBack(Effect tintEffect)
        {
            if (transMgr.GetDrawOther())
                DrawBack(map[transMgr.otherMap], transMgr.otherMapOffset, tintEffect, transMgr.GetOtherAlpha(), transMgr.GetOtherTileAlpha());
            DrawBack(Map(), Vector2.Zero, tintEffect, transMgr.GetMainAlpha(), transMgr.GetMainTileAlpha());
        }

        /// <summary>
        /// In front of the characters: the front tiles, then the near layers.
        /// </summary>
        public static void DrawFore(Effect tintEffect)
        {
            if (transMgr.GetDrawOther())
                DrawFore(map[transMgr.otherMap], transMgr.otherMapOffset, tintEffect, transMgr.GetOtherAlpha(), transMgr.GetOtherTileAlpha());
            DrawFore(Map(), Vector2.Zero, tintEffect, transMgr.GetMainAlpha(), transMgr.GetMainTileAlpha());
        }

        private static void DrawBack(Map m, Vector2 offset, Effect tintEffect, float alpha, float tileAlpha)
        {
            for (int i = 0; i < Layer.FORE; i++)
                m.layer[i].Draw(offset, tintEffect, 1, 1, 1, 0, alpha);
            SpriteTools.BeginAlpha();
            m.DrawBack(offset, tileAlpha);
            SpriteTools.End();
        }

        private static void DrawFore(Map m, Vector2 offset, Effect tintEffect, float alpha, float tileAlpha)
        {
            SpriteTools.BeginAlpha();
            m.DrawFore(offset, tileAlpha);
            SpriteTools.End();
            for (int i = Layer.FORE; i < Layer.TOTAL_LAYERS; i++)
                m.layer[i].Draw(offset, tintEffect, 1, 1, 1, 0, alpha);
        }
    }
}
