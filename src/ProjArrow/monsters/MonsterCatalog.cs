/*
 * Builds one shared instance of each monster type in a static array indexed by the integer
 * constants, so other code can look up a monster definition by id. Init must run before the array
 * is read.
 */
using ProjArrow.monsters.monster;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjArrow.monsters
{
    public class MonsterCatalog
    {
        public const int ARROWHEAD = 0;
        public const int GUARD = 1;
        public const int BRUISER = 2;
        public const int BANSHEE = 3;
        public const int MONK = 4;
        public const int TEMPLAR = 5;
        public const int GUARD_2 = 6;
        public const int GUARD_3 = 7;
        public const int GUARD_4 = 8;

        /// <summary>
        /// Sets the array length; it has to stay one above the highest index constant, or Init
        /// throws on the last assignment.
        /// </summary>
        public const int TOTAL_MONSTERS = 9;

        public static Monster[] monster;
        public static void Init()
        {
            monster = new Monster[TOTAL_MONSTERS];
            monster[ARROWHEAD] = new Arrowhead();
            monster[GUARD] = new Guard();
            monster[BRUISER] = new Bruiser();
            monster[BANSHEE] = new Banshee();
            monster[MONK] = new Monk();
            monster[TEMPLAR] = new Templar();
            monster[GUARD_2] = new GuardTwo();
            monster[GUARD_3] = new GuardThree();
            monster[GUARD_4] = new GuardFour();
        }
    }
}
