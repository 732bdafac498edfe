// A grid laid out in the hierarchy: the rows are this object's children, the cells the rows'
// children.
using UnityEngine;

namespace EduUtils.GameUtil
{
    public class GridRep : MonoBehaviour
    {
        /// <summary>
        /// The cells of row x, in child order.
        /// </summary>
        public GameObject[] this[int x]
        {
            get
            {
                Transform row = transform.GetChild(x);
                GameObject[] cells = new GameObject[row.childCount];
                for (int y = 0; y < row.childCount; y++)
                {
                    cells[y] = row.GetChild(y).gameObject;
                }
                return cells;
            }
        }

        /// <summary>
        /// The position of a cell of this grid, or null when it is not one.
        /// </summary>
        public GridPoint getPositionOfDirectChild(GameObject cell)
        {
            for (int x = 0; x < transform.childCount; x++)
            {
                Transform row = transform.GetChild(x);
                for (int y = 0; y < row.childCount; y++)
                {
                    if (row.GetChild(y).gameObject == cell)
                    {
                        return new GridPoint(x, y);
                    }
                }
            }
            return null;
        }

        public bool Exists(GridPoint p)
        {
            if (p == null || p.x < 0 || p.y < 0 || p.x >= transform.childCount)
            {
                return false;
            }
            return p.y < transform.GetChild(p.x).childCount;
        }
    }
}
