/*
 * Holds one room cell from map generation: its grid rectangle, door flags for the left and right
 * sides, and a group number. The constructor keeps the door arrays by reference and leaves mapType
 * at 0.
 */
namespace ProjArrow.map
{
    public class MapGenNode
    {
        public int x;
        public int y;
        public int w;
        public int h;
        public bool[] lDoor;
        public bool[] rDoor;
        public int group;
        public int mapType;

        public MapGenNode(int x, int y, int w, int h, bool[] lDoor, bool[] rDoor, int group)
        {
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
            this.lDoor = lDoor;
            this.rDoor = rDoor;
            this.group = group;
        }
    }
}
