/*
 * Loads the XACT audio engine and its effect, voice and music banks. Effects are played either
 * fire-and-forget or as positioned cues held in a fixed pool of 64 slots. Positioned cues are
 * placed by their horizontal offset from the camera scroll, and Update re-applies that placement
 * to every playing slot each frame before running the music logic and the engine update. Init must
 * run before any play call or Music.Init, because it creates the engine, the pool and the music
 * banks they all use.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using ProjArrow;

namespace ProjectTower.audio
{
    public class Sound
    {
        public const int TOTAL_SPRES = 0;

        //sound spre cache
        static Spre[] spres;


        public static void Init()
        {
            engine = new AudioEngine("Content/sfx/sfxproj.xgs");
            wave = new WaveBank(engine, "Content/sfx/sfx.xwb");
            sound = new SoundBank(engine, "Content/sfx/sfx.xsb");

            voxWave = new WaveBank(engine, "Content/sfx/vox.xwb");
            voxSound = new SoundBank(engine, "Content/sfx/vox.xsb");

            Music.musicWav = new WaveBank(engine, "Content/sfx/music.xwb");
            Music.musicSnd = new SoundBank(engine, "Content/sfx/music.xsb");

            // Fixed pool of positioned cues; when all 64 are still playing, a new 3D sound is
            // dropped.
            cueBank = new Cue3D[64];

            listener = new AudioListener();
            emitter = new AudioEmitter();
        }

        
        /// <summary>
        /// A struct kept in an array, so callers change slots in place through cueBank[a]. A copy
        /// into a local would lose the change.
        /// </summary>
        struct Cue3D
        {
            public Cue cue;
            public Vector2 loc;

            public void Update()
            {
                // Only X is used, scaled down by 100, and both positions are negated from world X.
                // For scroll.X 300 and loc.X 500, the listener sits at x -3 and the emitter at x
                // -5, five units ahead on z, so the sound pans by the 2-unit horizontal gap.
                listener.Position = new Vector3(-ScrollManager.scroll.X, 0, 0) / 100f;
                listener.Forward = new Vector3(0, 0, 1);
                // The single shared listener and emitter are overwritten for every cue just before
                // Apply3D.
                emitter.Position = new Vector3(-loc.X, 0, 500) / 100f;
                cue.Apply3D(listener, emitter);
            }
            public void Set(Cue cue, Vector2 loc)
            {
                this.cue = cue;
                this.loc = loc;
            }
        }

        public const int RANGE_CLOSE = 0;
        public const int RANGE_FAR = 1;

        /// <summary>
        /// Compared with a squared length, so close-range sounds reach 1000 units. An offset of
        /// (800, 700) gives 1,130,000 and is skipped.
        /// </summary>
        public const float MAX_DIST = 1000000f;

        public static void Play3DSound(string name, Vector2 loc, int range = RANGE_CLOSE)
        {
            if (range == RANGE_CLOSE)//if doing closerange, check for distance
                if ((loc - ScrollManager.scroll).LengthSquared() > MAX_DIST)//if too far away, abandon play
                    return;
            // Whatever the range, sounds more than 400 units above or below the view are not
            // played.
            if (loc.Y < ScrollManager.scroll.Y - 400)
                return;
            if (loc.Y > ScrollManager.scroll.Y + 400)
                return;
            // Takes the first slot that is empty or whose cue has finished.
            for (int a = 0; a < cueBank.Length; a++)
            {
                if (cueBank[a].cue == null)
                {
                    cueBank[a].Set(sound.GetCue(name), loc);
                    cueBank[a].Update();
                    cueBank[a].cue.Play();
                    return;
                }
                // A finished cue is disposed and replaced by a fresh one from GetCue rather than
                // replayed.
                if (!cueBank[a].cue.IsPlaying)
                {
                    cueBank[a].cue.Dispose();
                    cueBank[a].Set(sound.GetCue(name), loc);
                    cueBank[a].Update();
                    cueBank[a].cue.Play();
                    return;
                }
            }
        }

        /// <summary>
        /// Plays straight from the effects bank without a pool slot, so the cue is never positioned
        /// or tracked.
        /// </summary>
        public static void PlaySnd(string name)
        {
            sound.PlayCue(name);
        }

        /// <summary>
        /// Positions are updated first, then the music, which may create or resume cues.
        /// engine.Update runs last so all of these changes take effect this frame.
        /// </summary>
        public static void Update()
        {
            for (int a = 0; a < cueBank.Length; a++)
            {
                if (cueBank[a].cue != null)
                    if (cueBank[a].cue.IsPlaying)
                    {
                        cueBank[a].Update();
                    }
            }
            Music.Update();
            engine.Update();
        }

        static AudioEngine engine;
        static SoundBank sound;
        static WaveBank wave;

        static SoundBank voxSound;
        static WaveBank voxWave;

        static Cue3D[] cueBank;
        static AudioListener listener;
        static AudioEmitter emitter;

        internal static void PlaySpre(int p)
        {
            spres[p].Play();
        }

        internal static void PlaySpre(int p, Vector2 loc, int range)
        {
            if (range == RANGE_CLOSE)//if doing closerange, check for distance
                if ((loc - ScrollManager.scroll).LengthSquared() > MAX_DIST)//if too far away, abandon play
                    return;
            spres[p].Play(loc, range);
        }

        /// <summary>
        /// Throttles a repeating sound. Play fires only when the wait timer has run out and then
        /// restarts it at maxWait, while Update counts it down by frameTime. Init leaves wait at
        /// zero, so the first Play sounds at once.
        /// </summary>
        struct Spre
        {
            string name;
            float wait;
            float maxWait;

            public void Init(string _name, float _wait)
            {
                name = _name;
                maxWait = _wait;
            }
            public void Update()
            {
                if (wait > 0)
                    wait -= Game1.frameTime;
            }
            public void Play()
            {
                if (wait <= 0)
                {
                    sound.PlayCue(name);
                    wait = maxWait;
                }
            }
            public void Play(Vector2 loc, int range)
            {
                if (wait <= 0)
                {
                    Play3DSound(name, loc, range);
                    wait = maxWait;
                }
            }
        }

        /// <summary>
        /// Sets the volume of the whole music category, so every cue in it fades together.
        /// </summary>
        internal static void SetMusicVolume(float vol)
        {
            engine.GetCategory(Music.MUSIC).SetVolume(vol);
        }

        internal static void PlaySelect()
        {
            PlaySnd("select");
        }

        internal static void PlayConfirm()
        {
            PlaySnd("confirm");
        }

        internal static void PlayAccept()
        {
            PlaySnd("accept");
        }

        internal static void PlayCancel()
        {
            PlaySnd("cancel");
        }

        /// <summary>
        /// Shares the pool with Play3DSound but takes cues from the voice bank, and it skips the
        /// vertical window check.
        /// </summary>
        internal static void Play3DVox(string name, Vector2 loc, int range = RANGE_CLOSE)
        {
            if (range == RANGE_CLOSE)//if doing closerange, check for distance
                if ((loc - ScrollManager.scroll).LengthSquared() > MAX_DIST)//if too far away, abandon play
                    return;
            for (int a = 0; a < cueBank.Length; a++)
            {
                if (cueBank[a].cue == null)
                {
                    cueBank[a].Set(voxSound.GetCue(name), loc);
                    cueBank[a].Update();
                    cueBank[a].cue.Play();
                    return;
                }
                if (!cueBank[a].cue.IsPlaying)
                {
                    cueBank[a].cue.Dispose();
                    cueBank[a].Set(voxSound.GetCue(name), loc);
                    cueBank[a].Update();
                    cueBank[a].cue.Play();
                    return;
                }
            }
        }
    }
}
