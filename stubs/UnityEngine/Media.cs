// Stand-in for the Unity engine's rendering, animation, particles and sound: they keep their
// state and their timing, and draw or play nothing.
using System;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite: the rect lies outside the texture.");
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's pixel size at its pixels per unit, scaled, around the object.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                // The box is centred on the object and ignores the sprite's pivot and the object's
                // rotation, whereas Unity's bounds follow the pivot and the rotated corners.
                return new Bounds(transform.position, new Vector3(
                    Math.Abs(sprite.rect.width / sprite.pixelsPerUnit * s.x), Math.Abs(sprite.rect.height / sprite.pixelsPerUnit * s.y), 0));
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Records the state it is told to play; clips and their events are art, called by the host.</summary>
    public sealed class Animator : Behaviour
    {
        [NonSerialized] string state = "";

        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer) { state = stateName; }
        public void StopPlayback() { }
        /// <summary>
        /// The layer is ignored and the state last passed to Play is reported at once, whereas
        /// Unity switches states only on the animator's next update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
    }

    /// <summary>Plays when its object becomes active and stops after its duration.</summary>
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        /// <summary>
        /// Fixed at one second here, whereas Unity reports the duration set on the system.
        /// </summary>
        public float duration { get { return 1f; } }
        public bool isPlaying { get { return playing && Time.time - startTime < duration; } }
        public void Play() { playing = true; startTime = Time.time; }
        internal override void OnBecameActive() { Play(); }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays a clip for its length, silently.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
    }
}
