using Microsoft.Xna.Framework;

namespace ProjArrow.character
{
    /// <summary>
    /// The fixed array of characters. Slot i of the first four is player i; monsters take the
    /// free slots after them.
    /// </summary>
    public class CharMgr
    {
        public const int PLAYER_SLOTS = 4;

        public static Character[] character;

        public static void Init()
        {
            character = new Character[32];
            for (int i = 0; i < character.Length; i++)
                character[i] = new Character(i);
        }

        /// <summary>
        /// Returns the slot it filled, or -1 when every slot after the players' is taken.
        /// </summary>
        public static int AddCharacter(int monsterIdx, Vector2 loc, int face, int keyIdx, int team)
        {
            for (int i = PLAYER_SLOTS; i < character.Length; i++)
            {
                if (!character[i].exists)
                {
                    character[i].Init(monsterIdx, loc, face, keyIdx, team);
                    return i;
                }
            }
            return -1;
        }

        public static Character GetCharacter(int i)
        {
            return character[i].exists ? character[i] : null;
        }

        public static void Update()
        {
            for (int i = 0; i < character.Length; i++)
                if (character[i].exists)
                    character[i].Update();
        }

        /// <summary>
        /// A held character is drawn by its holder's arm (CharDraw), not here.
        /// </summary>
        public static void Draw()
        {
            for (int i = 0; i < character.Length; i++)
                if (character[i].exists && character[i].update.grabbedBy < 0)
                    character[i].Draw();
        }
    }
}
