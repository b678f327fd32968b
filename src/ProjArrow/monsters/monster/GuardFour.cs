/*
 * Configures a guard-AI monster with red blood, no wooden shield and 50 hit points. Its scale
 * matches GuardTwo, but it has a different texture and five times the hit points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
	public class GuardFour : Monster
	{
	    public GuardFour()
	    {
	      scale = 0.25f;
	      texIdx = 15;
	      defIdx = 7;
	      ai = AICatalog.AI_GUARD;
	      bloodType = BLOOD_RED;
	      maxhp = 50;
	      woodshield = false;
	    }
	}
}
