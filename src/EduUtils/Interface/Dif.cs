// Difficulty values as an enum; they match DificultyLevel's constants.
namespace EduUtils.Interface
{
    public enum Dif
    {
        EASY = DificultyLevel.EASY,
        MEDIUM = DificultyLevel.MEDIUM
    }
}
