/*
 * A monster at 0.3 scale from sheet 8 and def 4, with the monk AI, red blood and 100 hp.
 */
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
    public class Monk : Monster
    {
        public Monk()
        {
            scale = 0.3f;
            texIdx = 8;
            defIdx = 4;
            ai = AICatalog.AI_MONK;
            bloodType = BLOOD_RED;
            maxhp = 100;
            woodshield = false;
        }
    }
}
