/*
 * Keeps one background track selected at a time and crossfades between tracks each frame. Init
 * builds a fixed library of three named tracks, and SetMusic only records the chosen index. The
 * actual switching happens in Update, which Sound.Update calls every frame. Update fades the
 * shared music volume down while any other track's cue is still audible, pauses everything once
 * the volume reaches zero, starts or resumes the chosen track, then fades back up to full. Cues
 * come from the music sound bank that Sound.Init loads, so Sound.Init must run before Init.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using ProjArrow;

namespace ProjectTower.audio
{
    public class Music
    {
        /// <summary>
        /// Indices into library; each must stay below TOTAL_TRACKS and match the slot Init fills.
        /// </summary>
        public const int TRACK_SOFT = 0;
        public const int TRACK_BEAT = 1;
        public const int TRACK_JUNGO = 2;

        public const int TOTAL_TRACKS = 3;

        /// <summary>
        /// Name of the audio category whose volume Sound.SetMusicVolume sets, so it must match the
        /// category defined in the audio project.
        /// </summary>
        public const string MUSIC = "Music";
        public const string FILTER = "Filter";

        /// <summary>
        /// Each Track's name is also the cue name fetched from musicSnd, and its cue stays null
        /// until the track is first played.
        /// </summary>
        public static Track[] library;

        /// <summary>
        /// Assigned by Sound.Init, not here.
        /// </summary>
        public static WaveBank musicWav;
        public static SoundBank musicSnd;

        public static void Init()
        {
            library = new Track[TOTAL_TRACKS];
            library[TRACK_SOFT] = new Track("soft");
            library[TRACK_BEAT] = new Track("beat");
            library[TRACK_JUNGO] = new Track("jungo");

            // Runs one sound-engine update. Music.Update is reached through it but returns at once
            // because isInited is still false at this point.
            Sound.Update();

            // track starts at 0 as a static default, so this call takes the plain assignment path
            // and sets it to -1, meaning no music until a track is chosen.
            SetMusic(-1);
            isInited = true;
        }

        /// <summary>
        /// Looks a track up by name, and an unknown name changes nothing. For example
        /// SetMusic("beat") finds index 1 and delegates to SetMusic(1).
        /// </summary>
        public static void SetMusic(string s)
        {
            if (s == "-1")
                SetMusic(-1);
            for (int a = 0; a < library.Length; a++)
                if (library[a].name == s)
                {
                    SetMusic(a);
                    return;
                }
        }

        /// <summary>
        /// Records the wanted track and leaves the switch to Update. Only when nothing is selected
        /// (track -1) and a real track is requested are leftover cues cut immediately and the
        /// volume reset to 0. The new track then starts silent and fades in instead of crossfading.
        /// </summary>
        public static void SetMusic(int i)
        {
            if (track == -1)
            {
                if (i == -1)
                    return;
                for (int a = 0; a < library.Length; a++)
                {
                    Cue c = library[a].cue;
                    if (c != null)
                    {
                        if (c.IsPlaying)
                        {
                            c.Stop(AudioStopOptions.Immediate);
                            vol = 0;

                        }
                    }
                }
            }
            track = i;
        }

        /// <summary>
        /// Index of the selected track, or -1 for none.
        /// </summary>
        static int track;
        /// <summary>
        /// Current music category volume, ramped between 0 and 1 by Update.
        /// </summary>
        static float vol;

        static float filter;
        static float filterGoal;

        /// <summary>
        /// Called once per frame from Sound.Update, and does nothing until Init has finished.
        /// </summary>
        public static void Update()
        {
            if (!isInited)
                return;
            float f = 1f;
            if (f > filter)
            {
                filter += Game1.frameTime;
                if (filter > f)
                    filter = f;
            }
            if (f < filter)
            {
                filter -= Game1.frameTime;
                if (filter < f)
                    filter = f;
            }

            float d = (float)Math.Pow(2, 7 * filter) / 128f * 100f;
            if (d < 0)
                d = 0;
            if (d > 100)
                d = 100;

            // Any cue other than the selected one that is playing and not paused means a switch is
            // still under way, so the music must fade out first.
            bool changing = false;
            for (int a = 0; a < library.Length; a++)
            {
                if (a != track)
                {
                    Cue c = library[a].cue;
                    if (c != null)
                    {
                        if (c.IsPlaying && !c.IsPaused)
                        {
                            changing = true;
                        }
                    }
                }
            }
            if (changing)
            {
                // Fades at three volume units per unit of frameTime. With frameTime 1/60, vol
                // drops by 0.05 per call and goes from 1 to 0 in 20 calls.
                vol -= Game1.frameTime * 3;
                if (vol < 0)
                {
                    vol = 0;
                    changing = false;
                    // Once silent, every playing cue is paused so old tracks keep their position,
                    // then the selected one is started. With track -1 nothing is paused, and the
                    // music stays muted only through the zero volume.
                    if (track > -1)
                    {
                        for (int a = 0; a < library.Length; a++)
                        {
                            Cue c = library[a].cue;
                            if (c != null)
                            {
                                if (c.IsPlaying)
                                {
                                    c.Pause();
                                }
                            }
                        }
                        if (library[track].cue != null)
                            switch (track)
                            {
                                // When the soft track is found paused, it is stopped rather than
                                // resumed, so on the next frame the branch below fetches a new cue
                                // and it begins from the start. A soft cue that is already stopped
                                // is played directly.
                                case TRACK_SOFT:
                                    {
                                        try
                                        {
                                            if (library[track].cue.IsPaused)
                                            {
                                                library[track].cue.Stop(AudioStopOptions.Immediate);

                                            }
                                            else
                                            {
                                                if (!library[track].cue.IsStopping && library[track].cue.IsStopped)
                                                {
                                                    library[track].cue.Play();
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                    break;
                                // Other tracks continue from where they were paused.
                                default:
                                    {
                                        if (library[track].cue.IsPaused)
                                            library[track].cue.Resume();
                                    }
                                    break;
                            }
                        else
                            try
                            {
                                // The first play of this track creates its cue. An exception from
                                // GetCue is swallowed and leaves the cue null, so the null-cue
                                // branch below tries again on a later frame.
                                library[track].cue = musicSnd.GetCue(library[track].name);
                                library[track].cue.Play();
                                Console.WriteLine("Got cue: "+library[track].name);
                            }
                            catch (Exception)
                            {}
                           
                    }
                }
                // Applied every frame while fading out, including the final 0.
                Sound.SetMusicVolume(vol);
            }
            else
            {
                // No other track is audible, so the volume climbs back toward full at the same
                // rate the fade-out used.
                float goal = 1;

                //fix song vol
                if (vol != goal)
                {
                    if (vol < goal)
                    {
                        vol += Game1.frameTime * 3;
                        if (vol > goal)
                        {
                            vol = goal;
                        }
                    }
                    if (vol > goal)
                    {
                        vol -= Game1.frameTime * 3;
                        if (vol < goal)
                        {
                            vol = goal;
                        }
                    }
                    Sound.SetMusicVolume(vol);
                }

                //resume song if paused
                if (track > -1)
                {
                    // Keeps the selected track going. A paused cue is resumed, and one that is
                    // neither playing nor preparing is replaced by a new cue from the bank, so a
                    // track restarts after it ends.
                    try
                    {
                        if (library[track].cue == null)
                        {
                            try
                            {
                                library[track].cue = musicSnd.GetCue(library[track].name);
                                library[track].cue.Play();
                                Console.WriteLine("Got cue: " + library[track].name);
                            }
                            catch (Exception)
                            { }
                        }
                        else
                        {
                            if (library[track].cue.IsPaused)
                            {
                                library[track].cue.Resume();
                            }
                            else
                                if (!library[track].cue.IsPlaying && !library[track].cue.IsPreparing)
                                {
                                    try
                                    {
                                        library[track].cue = musicSnd.GetCue(library[track].name);
                                        library[track].cue.Play();
                                    }
                                    catch (Exception)
                                    { }
                                }

                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Set only after Init has built the library, so Update never indexes a null array.
        /// </summary>
        public static bool isInited = false;
        public static bool isReady = false;
    }
}
