/*
 * Holds one parallax layer of map sprites: the constructor's ID picks a depth, AddSeg appends
 * segments, and Draw renders them in insertion order. Draw sets the tint effect once, then
 * restarts the sprite batch wherever the sequence switches between cells flagged 4 and other
 * cells. Each Seg maps itself to screen space through ScrollManager at the layer depth, and
 * flagged cells also fade and drift over time.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjArrow.map
{
  public class Layer
  {
    public struct Seg
    {
      public Vector2 loc;
      public Vector2 scale;
      public float rotation;
      public bool flip;
      public int tex;
      public int idx;

      public void Draw(Vector2 offset,float depth,float alpha)
      {
        Vector2 loc2 = loc;
        float brite = 1;
        if (ProjectTower.texturesheet.Textures.tex[tex].cell[idx].flags == 4)
        {
          // For a non-negative sum, f is the fractional part of twice (delta + loc.Y)/2π, and a
          // triangle wave rising 0→1→0 over f then scales brightness and alpha while X shifts 0 to
          // 50. Example: a sum of 1.25π gives f 0.25, factor 0.5 and a shift of 12.5.
          float f = (MapMgr.delta + loc.Y) / MathHelper.TwoPi;
          f *= 2;
          f -= (int)f;
          brite *= ((f < 0.5f) ? (f) : (1.0f - f)) * 2;
          alpha *= ((f < 0.5f) ? (f) : (1.0f - f)) * 2;
          loc2.X += f * 50;
        }
        if (flip==true)
          ProjectTower.texturesheet.Textures.tex[tex].DrawFlipped(ScrollManager.GetScreenLoc(loc2 + offset, depth), idx, (scale * ScrollManager.GetSize(depth)), rotation, brite,brite,brite, alpha);
        else
          ProjectTower.texturesheet.Textures.tex[tex].Draw(ScrollManager.GetScreenLoc(loc2 + offset, depth), idx, (scale * ScrollManager.GetSize(depth)), rotation, brite, brite, brite, alpha);
      }
    }

    public List<Seg> seg;

    public float depth = 0.0f;

    public const int BACK_6 = 0;
    public const int BACK_5 = 1;
    public const int BACK_4 = 2;
    public const int BACK_3 = 3;
    public const int BACK_2 = 4;
    public const int BACK = 5;
    public const int FORE = 6;
    public const int FORE_2 = 7;
    public const int FORE_3 = 8;
    public const int FORE_4 = 9;
    public const int TOTAL_LAYERS = 10;

    public Layer(int ID)
    {
      Clear();

      // BACK layers get positive depths, FORE is 0 and the later FORE layers are negative; an ID
      // outside 0 to 9 keeps depth 0.
      switch(ID)
      {
        case BACK_6:    depth = 20;     break;
        case BACK_5:    depth = 15;     break;
        case BACK_4:    depth = 5;      break;
        case BACK_3:    depth = 4;      break;
        case BACK_2:    depth = 3;      break;
        case BACK:      depth = 2;      break;
        case FORE:      depth = 0;      break;
        case FORE_2:    depth = -1;     break;
        case FORE_3:    depth = -3;     break;
        case FORE_4:    depth = -5;     break;
      }
    }

    private void Clear()
    {
      seg = new List<Seg>();
    }

    public void AddSeg(Vector2 loc,Vector2 scale,float rotation,bool flip,int tex,int idx)
    {
      Seg newSeg = new Seg();
      newSeg.loc = loc;
      newSeg.scale = scale;
      newSeg.rotation = rotation;
      newSeg.flip = flip;
      newSeg.tex = tex;
      newSeg.idx = idx;
      seg.Add(newSeg);
    }

    public void Draw(Vector2 offset,Effect tintEffect,float r,float g,float b,float p,float alpha)
    {
      // Returns before touching the effect or starting a batch, so an empty layer issues no draw
      // calls.
      if (seg == null) return;
      if (seg.Count <= 0) return;
      // running is true while the open batch holds unflagged cells; it starts true, so a flagged
      // first segment ends the just-opened empty batch and begins another.
      bool running = true;
      tintEffect.Parameters["r"].SetValue(r);
      tintEffect.Parameters["g"].SetValue(g);
      tintEffect.Parameters["b"].SetValue(b);
      tintEffect.Parameters["p"].SetValue(p);
      tintEffect.Parameters["a"].SetValue(alpha);
      SpriteTools.BeginPMAlpha();
      for (int l = 0; l < seg.Count; l++)
      {
        int flags = ProjectTower.texturesheet.Textures.tex[seg[l].tex].cell[seg[l].idx].flags;
        if (flags == 4)
        {
          if (running == true)
          {
            running = false;
            SpriteTools.End();
            SpriteTools.BeginPMAlpha();
          }
        }
        else
        {
          if (running == false)
          {
            running = true;
            SpriteTools.End();
            SpriteTools.BeginPMAlpha();
          }
        }
        seg[l].Draw(offset, depth, alpha);
      }
      SpriteTools.End();
    }
  }
}
