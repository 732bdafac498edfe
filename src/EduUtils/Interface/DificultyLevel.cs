// The difficulty the host selects before a game starts.
namespace EduUtils.Interface
{
    public static class DificultyLevel
    {
        public const int EASY = 0;
        public const int MEDIUM = 1;

        public static int SelectedDifficulty;
    }
}
