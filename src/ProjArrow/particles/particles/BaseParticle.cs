/*
 * Base particle behaviour that subclasses extend. Init marks the particle live. Update moves it by
 * its trajectory times the frame time and counts its frame timer down, ending it at or below zero.
 * Draw draws nothing, and DrawFromTexture draws one cell of texture 1 at the scrolled screen
 * position, scaled for the far depth.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SheetEdit;

namespace ProjArrow.particles.particles
{
    public class BaseParticle
    {
        public virtual void Init(Particle p, Vector2 loc, Vector2 traj, float size, float rotation, int flags, int owner)
        {
            p.exists = true;
        }

        /// <summary>
        /// Subclasses change traj before calling this, so the new velocity moves the particle in
        /// the same frame.
        /// </summary>
        public virtual void Update(Particle p)
        {
            
            p.loc += p.traj * Game1.frameTime;
            p.frame -= Game1.frameTime;
            if (p.frame<=0)
                p.exists = false;
        }

        public virtual void Draw(Particle p,float brite)
        {
        }

        public virtual void DrawFromTexture(Vector3 loc, int idx, Vector2 scale, float rotation, float r, float g, float b, float a)
        {
            DrawFromTexture(loc, idx, scale, rotation, r, g, b, a, SpriteEffects.None);
        }

        public virtual void DrawFromTexture(Vector3 loc, int idx, Vector2 scale, float rotation, float r, float g, float b, float a,SpriteEffects se)
        {
            TextureSheet.XSprite xsprite = ProjectTower.texturesheet.Textures.tex[1].cell[idx];
            if(float.IsNaN(rotation))
                rotation = 0;

            // The cell origin is made relative to its source rectangle, since SpriteBatch-style
            // Draw takes the origin in source-rectangle coordinates.
            SpriteTools.sprite.Draw(ProjectTower.texturesheet.Textures.tex[1].GetTexture(), ScrollManager.GetScreenLoc(loc, 0), xsprite.srcRect, new Color(r, g, b, a), rotation, xsprite.origin - new Vector2(xsprite.srcRect.X, xsprite.srcRect.Y), scale * ScrollManager.cannedDepth[(int)SCROLL_DEPTH.FAR], se, 1f);
        }
    }
}
