namespace xCharEdit.Character
{
    /// <summary>
    /// One step of an Animation: the frame it shows, for how many seconds, whether the drawing
    /// blends toward the next key, and the script lines its character runs. An empty KeyFrame has
    /// no frame (-1) and zero duration, which ends the animation.
    /// </summary>
    public class KeyFrame
    {
        public int frameRef = -1;
        public float duration;
        public bool lerp;
        public string[] script = new string[0];
    }
}
