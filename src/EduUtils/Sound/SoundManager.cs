// Plays SoundClips through AudioSource components on a "SoundManager" GameObject. Each clip
// belongs to a layer whose volume its sounds take.
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    public class SoundManager
    {
        private static SoundManager instance;

        private GameObject host;
        private readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();
        private readonly List<AudibleSound> sounds = new List<AudibleSound>();

        /// <summary>
        /// Stops every sound and drops the instance; the next getInstance makes a new one.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
            {
                instance.StopAll();
                if (instance.host != null)
                {
                    Object.Destroy(instance.host);
                }
                instance = null;
            }
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            return new SoundClip(this, clip, getLayerByName(layer));
        }

        /// <summary>
        /// The layer of that name, made on first use with volume 1.
        /// </summary>
        public SoundLayer getLayerByName(string name)
        {
            SoundLayer layer;
            if (!layers.TryGetValue(name, out layer))
            {
                layer = new SoundLayer(this);
                layers.Add(name, layer);
            }
            return layer;
        }

        public AudibleSound Play(SoundClip clip)
        {
            if (clip.Clip == null)
            {
                return new AudibleSound(clip, null);
            }
            AudioSource source = freeSource();
            source.clip = clip.Clip;
            source.loop = false;
            source.volume = clip.Layer.Volume;
            source.Play();
            AudibleSound sound = new AudibleSound(clip, source);
            sounds.Add(sound);
            return sound;
        }

        public void StopAll()
        {
            foreach (AudibleSound sound in sounds)
            {
                sound.Stop();
            }
        }

        internal void applyVolume(SoundLayer layer)
        {
            foreach (AudibleSound sound in sounds)
            {
                if (sound.Sound.Layer == layer && sound.Source != null)
                {
                    sound.Source.volume = layer.Volume;
                }
            }
        }

        /// <summary>
        /// A source no sound is playing on, taken from its finished sound, or a new one.
        /// </summary>
        private AudioSource freeSource()
        {
            if (host == null)
            {
                host = new GameObject("SoundManager");
                sounds.Clear();
            }
            for (int i = 0; i < sounds.Count; i++)
            {
                AudibleSound finished = sounds[i];
                if (finished.Source != null && !finished.IsPlaying)
                {
                    AudioSource source = finished.Source;
                    finished.Source = null;
                    sounds.RemoveAt(i);
                    return source;
                }
            }
            return host.AddComponent<AudioSource>();
        }
    }
}
