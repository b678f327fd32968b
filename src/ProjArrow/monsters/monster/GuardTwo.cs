using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjArrow.monsters.monster
{
	/// <summary>
	/// Small guard with 10 health, sharing defIdx 7 with GuardThree and GuardFour.
	/// </summary>
	public class GuardTwo : Monster
	{
	    public GuardTwo()
	    {
	      scale = 0.25f;
	      texIdx = 13;
	      defIdx = 7;
	      ai = 0;
	      bloodType = 0;
	      maxhp = 10;
	      woodshield = false;
	    }
	}
}
