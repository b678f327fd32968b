/*
 * Creates the shared player array, sized by the character manager's slot count, and fills every
 * slot with a new Player built from its own index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjArrow.character;

namespace ProjectTower.player
{
    public class PlayerMgr
    {
        static public Player[] player;
        static public void Init()
        {
            // Each call to Init replaces any earlier array and its players.
            player = new Player[CharMgr.PLAYER_SLOTS];

            for( int i=0; i<player.Length; i++ )
            {
                player[i] = new Player(i);
            }
        }
    }
}
