namespace xCharEdit.Character
{
    /// <summary>
    /// One part of a Frame, placed relative to the character's feet. idx below 128 is a cell of
    /// the monster's texture sheet, 1000 and up a trigger (idx - 1000), negative an empty slot.
    /// </summary>
    public class Part
    {
        public int idx = -1;
        public Microsoft.Xna.Framework.Vector2 location;
        public float rotation;
        public Microsoft.Xna.Framework.Vector2 scaling = Microsoft.Xna.Framework.Vector2.One;
        public int flip;
    }
}
