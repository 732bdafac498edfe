// Names of the sound layers the games use.
namespace EduUtils.Sound
{
    public static class LayerList
    {
        public const string BACKGROUND = "BACKGROUND";
        public const string SFX = "SFX";
        public const string VOICE = "VOICE";
    }
}
