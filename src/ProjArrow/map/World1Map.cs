namespace ProjArrow.map
{
    public class World1Map
    {
        /// <summary>
        /// A map cell's width in world units; a cell is three quarters as tall.
        /// </summary>
        public const float MAP_SCALE_ACTUAL = Map.CELL_WIDTH;
    }
}
