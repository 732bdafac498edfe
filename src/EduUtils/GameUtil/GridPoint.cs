// A cell position in a GridRep: x is the row, y the cell in that row.
namespace EduUtils.GameUtil
{
    [System.Serializable]
    public class GridPoint
    {
        public int x;
        public int y;

        public GridPoint()
        {
        }

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
