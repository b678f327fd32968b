/*
 * Tests run the game's Sound and Music classes against real audio banks. Each play call is counted
 * by reading Sound's private cueBank slots through reflection. Settle pumps frames so that fades
 * and queued cues can finish. The static heard set lives across all tests, so each Started count
 * only covers the time since the previous call.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using ProjectTower.audio;
using Xunit;

namespace ProjArrow.Tests
{
    /// <summary>
    /// Sound and Music through the placeholder XACT banks.
    /// </summary>
    [Collection("game")]
    public class SoundTests
    {
        public SoundTests(GameFixture fixture)
        {
            Play.Reset();
            // The distances in the 3D test below are measured from this scroll value.
            ScrollManager.scroll = new Vector2(1000, 1000);
        }

        /// <summary>
        /// Holds every cue already counted, so a cue that still sits in a slot is not counted a
        /// second time.
        /// </summary>
        static HashSet<Cue> heard = new HashSet<Cue>();

        /// <summary>
        /// How many cues Sound started since the last call: the new cues in its 64 slots (each
        /// play takes a new cue from its bank).
        /// </summary>
        static int Started()
        {
            System.Array bank = (System.Array)typeof(Sound).GetField("cueBank", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int n = 0;
            foreach (object slot in bank)
            {
                Cue cue = (Cue)slot.GetType().GetField("cue").GetValue(slot);
                // Empty slots hold null, and heard.Add returns false for a cue already seen.
                if (cue != null && heard.Add(cue))
                    n++;
            }
            return n;
        }

        static void Settle()
        {
            // Each pass feeds one frame to Sound and the XNA dispatcher, with a 10 ms sleep so the
            // audio engine can move state.
            for (int i = 0; i < 30; i++)
            {
                Game1.frameTime = Play.DT;
                Sound.Update();
                FrameworkDispatcher.Update();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void EveryCueTheCodePlaysIsInItsBank()
        {
            foreach (string name in "select confirm accept cancel hit pottery".Split(' '))
                Sound.PlaySnd(name);
            string vox = "applebud appleattack appledie applehit bananaattack bananadie bananahit orangeattack orangedie orangehit " +
                "grapeattack grapehit grapesdie candyattack candydie candyhit candytaunt candyyum bigcandyattack bigcandydie " +
                "bigcandyhit bigcandytaunt";
            Settle();
            // Clears the count left by the six sounds above and by earlier tests, so the next
            // assert sees only the voice cues.
            Started();
            foreach (string name in vox.Split(' '))
                Sound.Play3DVox(name, ScrollManager.scroll);
            // There are 22 names in vox, so every one must start a cue.
            Assert.Equal(22, Started());
            foreach (string name in "soft beat jungo".Split(' '))
                Assert.NotNull(Music.musicSnd.GetCue(name));
            Sound.SetMusicVolume(0.5f);
        }

        [Fact]
        public void Play3DSoundDropsWhatIsTooFarOrOutOfView()
        {
            Settle();
            Started();
            Sound.Play3DSound("hit", new Vector2(2500, 1000));
            Assert.Equal(0, Started());
            // A point 1500 right of the scroll is dropped at the default range but kept at
            // RANGE_FAR. A point 500 below is dropped even at RANGE_FAR.
            Sound.Play3DSound("hit", new Vector2(2500, 1000), Sound.RANGE_FAR);
            Assert.Equal(1, Started());
            Sound.Play3DSound("hit", new Vector2(1500, 1100));
            Assert.Equal(1, Started());
            Sound.Play3DSound("hit", new Vector2(1000, 1500), Sound.RANGE_FAR);
            Assert.Equal(0, Started());
            // The voices have no vertical cut.
            Sound.Play3DVox("candyhit", new Vector2(1000, 1500), Sound.RANGE_FAR);
            Assert.Equal(1, Started());
        }

        [Fact]
        public void MusicFadesOutTheOldTrackAndPlaysTheNew()
        {
            Music.SetMusic(Music.TRACK_JUNGO);
            Settle();
            Cue jungo = Music.library[Music.TRACK_JUNGO].cue;
            Assert.True(jungo.IsPlaying && !jungo.IsPaused);
            Music.SetMusic(Music.TRACK_BEAT);
            Game1.frameTime = Play.DT;
            Sound.Update();
            // Still fading out.
            Assert.True(jungo.IsPlaying && !jungo.IsPaused);
            Settle();
            // The old track ends paused, not stopped, so later switching back by name resumes the
            // same Cue object.
            Assert.True(jungo.IsPaused);
            Assert.True(Music.library[Music.TRACK_BEAT].cue.IsPlaying);
            Music.SetMusic("jungo");
            Settle();
            Assert.True(jungo.IsPlaying && !jungo.IsPaused);
        }
    }
}
