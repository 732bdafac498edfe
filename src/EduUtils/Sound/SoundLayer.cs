// A named group of sounds sharing one volume.
namespace EduUtils.Sound
{
    public class SoundLayer
    {
        private readonly SoundManager manager;
        private float volume = 1f;

        public string Name { get; private set; }

        internal SoundLayer(SoundManager manager, string name)
        {
            this.manager = manager;
            Name = name;
        }

        /// <summary>
        /// The volume of every sound of this layer, those already playing included.
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                manager.applyVolume(this);
            }
        }
    }
}
