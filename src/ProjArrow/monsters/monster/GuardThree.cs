/*
 * Configures a guard-AI monster with red blood, no wooden shield and 50 hit points. It matches
 * GuardFour except for its larger 0.45 scale and its texture index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
	public class GuardThree : Monster
	{
	    public GuardThree()
	    {
	      scale = 0.45f;
	      texIdx = 14;
	      defIdx = 7;
	      ai = AICatalog.AI_GUARD;
	      bloodType = BLOOD_RED;
	      maxhp = 50;
	      woodshield = false;
	    }
	}
}
