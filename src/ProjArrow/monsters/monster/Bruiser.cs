/*
 * Gives a bruiser monster 500 max hp, 100 max poise, red blood, no wood shield and giant size. It
 * is driven by the bruiser AI.
 */
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
    public class Bruiser:Monster
    {
        public Bruiser()
        {
            scale = 0.3f;
            texIdx = 6;
            defIdx = 2;
            ai = AICatalog.AI_BRUISER;
            bloodType = BLOOD_RED;
            maxhp = 500;
            woodshield = false;
            maxPoise = 100;
            giant = true;
        }
    }
}
