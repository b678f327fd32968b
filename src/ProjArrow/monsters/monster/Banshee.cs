/*
 * A monster at 0.3 scale from sheet 7 and def 3, with the guard AI, dust hit sprays and 100 hp.
 */
using ProjArrow.character.ai;

namespace ProjArrow.monsters.monster
{
    public class Banshee : Monster
    {
        public Banshee()
        {
            scale = 0.3f;
            texIdx = 7;
            defIdx = 3;
            ai = AICatalog.AI_GUARD;
            bloodType = BLOOD_DUST;
            maxhp = 100;
            woodshield = false;
        }
    }
}
