/*
 * Moves the shared camera each frame. It aims at the middle of all living friendly characters,
 * zooms out as they spread apart, adds quake shake, and eases ScrollManager's scroll and zoom
 * toward those targets. It then pushes the scroll back so the level edges stay off screen, and
 * during a map transition blends it with the saved camera position.
 */
using System;
using Microsoft.Xna.Framework;
using ProjArrow;
using ProjArrow.map;
using ProjArrow.character;


namespace ProjectTower.director
{
  public class CamMgr
  {
    public static Vector2 locAddVec;

    public static void Update()
    {
      Character playerCharacter = CharMgr.character[0];

      Vector2 playerCharacterLocAdd = new Vector2((playerCharacter.face == 1 ? 1 : -1) * 200, -100);

      // locAddVec keeps its value between calls and moves a frameTime fraction toward +200 or -200
      // on X, chosen by face, and -100 on Y.
      locAddVec = locAddVec + (playerCharacterLocAdd - locAddVec) * Game1.frameTime;
      Vector2 playerCharacterLoc = playerCharacter.loc + locAddVec;

      // The bounds start at the current scroll, so with no living friendly character the target
      // stays where the camera is.
      Vector2 minLoc = ScrollManager.scroll;
      Vector2 maxLoc = ScrollManager.scroll;
      bool first = true;
      for (int a = 0; a < CharMgr.character.Length; a++)
      {
        if (CharMgr.character[a].exists &&
            CharMgr.character[a].team == Characters.FRIENDLY_TEAM &&
            CharMgr.character[a].hp > 0)
        {
          Character p = CharMgr.character[a];
          // The first flag makes the first qualifying character replace the scroll-based starting
          // bounds on all four sides.
          if (first || p.loc.X < minLoc.X) minLoc.X = p.loc.X;
          if (first || p.loc.Y < minLoc.Y) minLoc.Y = p.loc.Y;
          if (first || p.loc.X > maxLoc.X) maxLoc.X = p.loc.X;
          if (first || p.loc.Y > maxLoc.Y) maxLoc.Y = p.loc.Y;
          first = false;
        }
      }

      playerCharacterLoc = minLoc + maxLoc;
      playerCharacterLoc /= 2;
      playerCharacterLoc.Y -= 100;

      // The zoom target starts at -10 and drops by the larger spread excess: xdif 800 gives 3 and
      // ydif 200 gives 1, so zoom is -13; xdif 1200 would give -17, which is clamped to -15.
      float zoom = -10;
      float zoomYLow = 0;
      float ydif = maxLoc.Y - minLoc.Y;
      if (ydif > 100)
      {
        zoomYLow = (ydif - 100) / 100f;
      }
      float zoomXMod = 0;
      float xdif = maxLoc.X - minLoc.X;
      if (xdif > 500)
      {
        zoomXMod = (xdif - 500) / 100f;
        if (zoomXMod > zoomYLow) zoomYLow = zoomXMod;
      }
      zoom -= zoomYLow;
      if (zoom < -15) zoom = -15;
      if (QuakeManager.quake > 0)
      {
        playerCharacterLoc += QuakeManager.quake * Rand.GetRandomVec2(-1, 1, -1, 1) * 550;
      }
      // Scroll eases nine times faster than zoom.
      ScrollManager.scroll = ScrollManager.scroll + (playerCharacterLoc - ScrollManager.scroll) * Game1.frameTime * 9f;
      ScrollManager.zoom = ScrollManager.zoom + (zoom - ScrollManager.zoom) * Game1.frameTime;
      // Refreshed before GetScreenLoc so the corner checks use this frame's scroll and zoom.
      ScrollManager.UpdateCannedValues();

      // Level corners in screen space.
      Vector2 ul = ScrollManager.GetScreenLoc(new Vector2(0, 0));
      Vector2 lr = ScrollManager.GetScreenLoc(new Vector2(MapMgr.Map().xUnits * Map.CELLS_PER_UNIT * Map.CELL_WIDTH, MapMgr.Map().yUnits * Map.CELLS_PER_UNIT * Map.CELL_HEIGHT));

      if (Single.IsNaN(ScrollManager.scroll.X)) ScrollManager.scroll.X = 0;
      if (Single.IsNaN(ScrollManager.scroll.Y)) ScrollManager.scroll.Y = 0;

      // Screen offsets are divided by depth to convert back to scroll units.
      if (ul.X > 0) ScrollManager.scroll.X += ul.X / ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]; //keep in bounds
      if (lr.X < ScrollManager.screenSize.X) ScrollManager.scroll.X -= (ScrollManager.screenSize.X - lr.X) / ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]; //keep in bounds

      if (ul.Y > 0) ScrollManager.scroll.Y += ul.Y / ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]; //keep in bounds
      if (lr.Y < ScrollManager.screenSize.Y) ScrollManager.scroll.Y -= (ScrollManager.screenSize.Y - lr.Y) / ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR]; //keep in bounds


      // Blends from origCamVec by GetCosProg(transFrame): a factor of 0 keeps the saved camera,
      // and a factor of 1 keeps this frame's scroll.
      if (MapMgr.transMgr.GetDrawOther()) //trans
      {
        //trans cam
        ScrollManager.scroll = (Trig.GetCosProg(MapMgr.transMgr.transFrame) * (ScrollManager.scroll - MapMgr.transMgr.origCamVec)) + MapMgr.transMgr.origCamVec;
      }
    }
  }
}
