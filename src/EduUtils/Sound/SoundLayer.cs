// A named group of sounds sharing one volume.
namespace EduUtils.Sound
{
    public class SoundLayer
    {
        /// <summary>
        /// The volume the sounds of this layer start playing with.
        /// </summary>
        public float Volume = 1f;
    }
}
