// One play of a SoundClip.
using UnityEngine;

namespace EduUtils.Sound
{
    public class AudibleSound
    {
        /// <summary>
        /// The AudioSource playing it; null when the clip is missing.
        /// </summary>
        private readonly AudioSource source;

        public SoundClip Sound { get; private set; }

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            this.source = source;
        }

        public bool loop
        {
            get { return source != null && source.loop; }
            set
            {
                if (source != null)
                {
                    source.loop = value;
                }
            }
        }

        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
