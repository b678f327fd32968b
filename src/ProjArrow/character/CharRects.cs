using Microsoft.Xna.Framework;
using xCharEdit.Character;
using ProjArrow.character.def;
using ProjArrow.monsters;
using ProjArrow.monsters.monster;
using ProjectTower.texturesheet;

namespace ProjArrow.character
{
    /// <summary>
    /// A giant's hit boxes: one world rectangle around each sprite part of its current frame, as
    /// CharDraw places it (rotation aside). HitManager tests the first total of them.
    /// </summary>
    public class CharRects
    {
        public Rectangle[] rect = new Rectangle[16];
        public int total;

        private Character c;

        public CharRects(Character c)
        {
            this.c = c;
        }

        public void Update()
        {
            Monster m = MonsterCatalog.monster[c.monsterIdx];
            int frameRef = c.anim.GetKeyFrame().frameRef;
            Frame frame = CharDefMgr.charDefList[m.defIdx].GetFrame(frameRef < 0 ? 0 : frameRef);
            total = 0;
            for (int i = 0; i < frame.parts && total < rect.Length; i++)
            {
                Part part = frame.GetPart(i);
                if (part.idx < 0 || part.idx >= 128)
                    continue;
                Rectangle src = Textures.tex[m.texIdx].GetSpriteRect(part.idx);
                Vector2 origin = Textures.tex[m.texIdx].GetSpriteOrigin(part.idx) - new Vector2(src.X, src.Y);
                Vector2 scale = part.scaling * m.scale;
                Vector2 tl = part.location * m.scale - origin * scale;
                Vector2 size = new Vector2(src.Width, src.Height) * scale;
                // Mirrored about the feet for a character facing left.
                if (c.face == 0)
                    tl.X = -tl.X - size.X;
                rect[total++] = new Rectangle((int)(c.loc.X + tl.X), (int)(c.loc.Y + tl.Y), (int)size.X, (int)size.Y);
            }
        }
    }
}
