using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjArrow.monsters.monster
{
	/// <summary>
	/// Small guard like GuardTwo but with GuardThree's 50 health.
	/// </summary>
	public class GuardFour : Monster
	{
	    public GuardFour()
	    {
	      scale = 0.25f;
	      texIdx = 15;
	      defIdx = 7;
	      ai = 0;
	      bloodType = 0;
	      maxhp = 50;
	      woodshield = false;
	    }
	}
}
