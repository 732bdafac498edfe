// Plays SoundClips, each through its own AudioSource on a "SoundManager" GameObject. Each clip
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

        /// <summary>
        /// Drops the instance, so the next getInstance makes a new one with new layers; sounds
        /// already playing go on until their scene ends.
        /// </summary>
        public static void reset()
        {
            instance = null;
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
                layer = new SoundLayer();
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
            if (host == null)
            {
                host = new GameObject("SoundManager");
            }
            AudioSource source = host.AddComponent<AudioSource>();
            source.clip = clip.Clip;
            source.volume = clip.Layer.Volume;
            source.Play();
            return new AudibleSound(clip, source);
        }

        public void StopAll()
        {
            if (host == null)
            {
                return;
            }
            foreach (AudioSource source in host.GetComponents<AudioSource>())
            {
                source.Stop();
            }
        }
    }
}
