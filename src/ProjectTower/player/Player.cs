/*
 * Pairs a numeric player ID with a PlayerInv created at construction.
 */
namespace ProjectTower.player
{
    public class Player
    {
        public int ID;
        public PlayerInv playerInv;

        public Player(int ID)
        {
            this.ID = ID;
            playerInv = new PlayerInv();
        }
    }
}
