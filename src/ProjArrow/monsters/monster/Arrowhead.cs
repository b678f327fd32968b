using Microsoft.Xna.Framework;
using ProjectTower.audio;
using ProjArrow.particles;
using ProjArrow.character;
using ProjArrow.map;

namespace ProjArrow.monsters.monster
{
    /// <summary>
    /// The players' stat block. The constructor assigns after base(), so these values override
    /// whatever the base set.
    /// </summary>
    public class Arrowhead : Monster
    {

        public Arrowhead()
            : base()
        {
            scale = 0.3f;
            texIdx = 10;
            defIdx = 6;
            ai = -1;

            // bloodsplat
            bloodType = BLOOD_HERO;
            
            // durability stats
            maxhp = 100;
            woodshield = false;
            canWall = true;
        }
    }
}
