/*
 * Pairs a name with an audio Cue that the constructor leaves unset.
 */
using Microsoft.Xna.Framework.Audio;

namespace ProjectTower.audio
{
    public class Track
    {
        public Cue cue;
        public string name;

        public Track(string name)
        {
            this.name = name;
        }
    }
}
