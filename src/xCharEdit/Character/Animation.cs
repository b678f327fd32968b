namespace xCharEdit.Character
{//An Animation consists of a sequence of Keyframes, which in turn make up a model of an animated character
    /// <summary>
    /// Holds a fixed set of 256 keyframe slots, each starting as an empty KeyFrame.
    /// </summary>
    public class Animation
    {
        public string name;
        KeyFrame[] keyFrame;//list of all the keyframes categorized by this animation
        public Animation()
        {
            name = "";
            keyFrame = new KeyFrame[256];
            for (int i = 0; i < keyFrame.Length; i++)
            {
                keyFrame[i] = new KeyFrame();
            }
        }

        public void ClearKey(int idx)
        { // reset a single keyframe
            keyFrame[idx] = new KeyFrame(); //empty
        }

        /// <summary>
        /// Negative indices clamp to 0. Indices of 256 or more throw.
        /// </summary>
        public KeyFrame GetKeyFrame(int idx)
        {
            if (idx < 0)
            {
                idx = 0;
            }
            return keyFrame[idx];
        }

        public void SetKeyFrame(int idx, KeyFrame _keyFrame)
        {
            keyFrame[idx] = _keyFrame;
        }

        /// <summary>
        /// Returns the live array, so writes through it change this animation.
        /// </summary>
        public KeyFrame[] getKeyFrameArray()
        {
            return keyFrame;
        }
    }
}
