/*
 * Configures a giant red-blooded monster with 500 hit points, 100 poise and no wooden shield,
 * driven by the bruiser AI from the AI catalog.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
    public class Templar : Monster
    {
        public Templar() : base()
        {
            scale = 0.3f;
            texIdx = 9;
            defIdx = 5;
            ai = AICatalog.AI_BRUISER;

            bloodType = BLOOD_RED;
            maxhp = 500;
            woodshield = false;
            
            maxPoise = 100;
            
            giant = true;
        }
    }
}
