// One play of a SoundClip.
using UnityEngine;

namespace EduUtils.Sound
{
    public class AudibleSound
    {
        private bool looping;

        public SoundClip Sound { get; private set; }

        /// <summary>
        /// The AudioSource playing it; null once the source is given to another sound, or when
        /// the clip is missing.
        /// </summary>
        internal AudioSource Source { get; set; }

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            Source = source;
        }

        public bool loop
        {
            get { return looping; }
            set
            {
                looping = value;
                if (Source != null)
                {
                    Source.loop = value;
                }
            }
        }

        internal bool IsPlaying
        {
            get { return Source != null && Source.isPlaying; }
        }

        public void Stop()
        {
            if (Source != null)
            {
                Source.Stop();
            }
        }
    }
}
