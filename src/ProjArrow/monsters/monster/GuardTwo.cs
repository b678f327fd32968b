/*
 * Configures the weakest guard variant: guard AI, red blood, no wooden shield, quarter scale and
 * only 10 hit points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
	public class GuardTwo : Monster
	{
	    public GuardTwo()
	    {
	      scale = 0.25f;
	      texIdx = 13;
	      defIdx = 7;
	      ai = AICatalog.AI_GUARD;
	      bloodType = BLOOD_RED;
	      maxhp = 10;
	      woodshield = false;
	    }
	}
}
