/*
 * Configures a small red-blooded monster with 20 hit points, no wooden shield and the guard AI, by
 * setting fields after the base constructor runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
    public class Guard : Monster
    {
        public Guard()
            : base()
        {
            scale = 0.3f;
            texIdx = 11;
            defIdx = 7;
            ai = AICatalog.AI_GUARD;

            bloodType = BLOOD_RED;
            maxhp = 20;
            woodshield = false;
        }
    }
}
