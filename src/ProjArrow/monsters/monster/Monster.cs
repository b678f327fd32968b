/*
 * Holds one monster kind's stats and look, and subclass constructors such as Bruiser's fill them
 * in. Blood kinds and monster ranks are plain int codes kept in bloodType and monsterType.
 */
using Microsoft.Xna.Framework;

namespace ProjArrow.monsters.monster
{
    public class Monster
    {
        #region blood
        public const int BLOOD_RED = 0;
        public const int BLOOD_DUST = 1;
        public const int BLOOD_SPARKS = 2;
        public const int BLOOD_DUST_QUIET = 3;
        public const int BLOOD_HERO = 4;
        public const int BLOOD_SWOOSH = 5;
        #endregion

        public int monsterType;
        public const int MONSTER_NORMAL = 0;
        public const int MONSTER_ELITE = 1;
        public const int MONSTER_MINIBOSS = 2;
        public const int MONSTER_BOSS = 3;

        public float scale;
        public int texIdx;

        public int defIdx;
        public int bloodType;

        public float maxhp;
        public float maxPoise;
        public bool woodshield;
        public bool canWall;

        /// <summary>
        /// Holds an AICatalog code such as AI_BRUISER, not an AI object.
        /// </summary>
        public int ai;

        public bool giant;

       

    }
}
