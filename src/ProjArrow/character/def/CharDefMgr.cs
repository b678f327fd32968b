using System.IO;
using Microsoft.Xna.Framework;
using xCharEdit.Character;
using ProjArrow.monsters;
using ProjArrow.monsters.monster;

namespace ProjArrow.character.def
{
    /// <summary>
    /// The character defs by the defIdx MonsterCatalog names, each read from
    /// Content/chars/def{defIdx}.txt. MonsterCatalog.Init must run first.
    /// </summary>
    public class CharDefMgr
    {
        public static CharDef[] charDefList;

        public static void Init()
        {
            charDefList = new CharDef[8];
            foreach (Monster m in MonsterCatalog.monster)
            {
                if (charDefList[m.defIdx] != null)
                    continue;
                using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(Path.Combine("Content", "chars", "def" + m.defIdx + ".txt"))))
                {
                    charDefList[m.defIdx] = CharDef.Read(reader);
                }
            }
        }
    }
}
