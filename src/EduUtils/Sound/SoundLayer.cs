// A named group of sounds sharing one volume.
namespace EduUtils.Sound
{
    public class SoundLayer
    {
        private readonly SoundManager manager;
        private float volume = 1f;

        internal SoundLayer(SoundManager manager)
        {
            this.manager = manager;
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
