/*
 * Base type shared by all menu screens. It holds the text to show and the highlighted index, and
 * it draws itself at the alpha MenuMgr passes in. Subclasses fill the fields in their constructors
 * and override Select and Cancel. MenuMgr calls those overrides from its input loop.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow;
using ProjArrow.particles.particles.gore;
using ProjArrow.draw;
using ProjArrow.character;
using ProjectTower.hud;

namespace ProjArrow.menu
{
	public class MenuLevel
	{
    /// <summary>
    /// Selectable entries. MenuMgr.Update wraps selItem over item.Length, so this array must not be
    /// empty.
    /// </summary>
    public StringBuilder[] item;
    public int selItem;
    public StringBuilder title;
    public StringBuilder[] desc;

    public virtual void Select()
    {
    }

    public virtual void Cancel()
    {
    }

    /// <summary>
    /// a is the fade alpha, from 0 to 1, computed in MenuMgr.Draw. The highlighted entry is tinted
    /// pink and scaled to 1.1.
    /// </summary>
    internal void Draw(float a)
    {
      int i;
      Text.DrawText(title, new Vector2(ScrollManager.screenSize.X / 2, 100), new Color(1, 0.8f, 0.8f, a), 1.2f, Text.ALIGN_CENTER);

      if (desc != null)
      {
        for (i = 0; i < desc.Length; i++)
        {
          Text.DrawText(desc[i], new Vector2(ScrollManager.screenSize.X / 2, 200 + i * 36), new Color(1, 1, 1, a), 0.8f, Text.ALIGN_CENTER);
        }

        // When description rows exist, only item[0] is drawn, one row-height gap below the last
        // row. selItem is still wrapped over the whole item array.
        Text.DrawText(item[0], new Vector2(ScrollManager.screenSize.X / 2, 200 + (desc.Length + 1) * 36), selItem == 0 ? new Color(1, 0.8f, 0.8f, a) : new Color(1, 1, 1, a), selItem == 0 ? 1.1f : 1, Text.ALIGN_CENTER);
      }
      else
      {
        // Without a description, entries are stacked 50 pixels apart from y = 200, so entry 2 sits
        // at y = 300.
        for (i = 0; i < item.Length; i++)
        {
          Text.DrawText(item[i], new Vector2(ScrollManager.screenSize.X / 2, 200 + i * 50), selItem == i ? new Color(1, 0.8f, 0.8f, a) : new Color(1, 1, 1, a), selItem == i ? 1.1f : 1, Text.ALIGN_CENTER);
        }
      }
    }
	}
}
