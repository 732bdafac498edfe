// An AudioClip added to a SoundManager on a layer.
using UnityEngine;

namespace EduUtils.Sound
{
    public class SoundClip
    {
        private readonly SoundManager manager;

        internal AudioClip Clip { get; private set; }
        internal SoundLayer Layer { get; private set; }

        internal SoundClip(SoundManager manager, AudioClip clip, SoundLayer layer)
        {
            this.manager = manager;
            Clip = clip;
            Layer = layer;
        }

        /// <summary>
        /// The clip's length in seconds; 0 when there is no clip.
        /// </summary>
        public float Length
        {
            get { return Clip == null ? 0f : Clip.length; }
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }
}
