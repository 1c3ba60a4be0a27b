/*
 * Maps a world position to integer grid cells and tests whether two cells touch.
 */
using UnityEngine;

namespace BeardedManStudios
{
    public struct GridLocation
    {
        public GridLocation(float X, float Y, float cellSize)
        {
            // The cast truncates toward zero: X=7.5 with cellSize=2 gives x=3, while X=-0.5 gives
            // 0, the same cell as X=0.5.
            x = (int)(X / cellSize);
            y = (int)(Y / cellSize);
        }

        public int x { get; set; }
        public int y { get; set; }

        public bool IsSameOrNeighbourCell(GridLocation otherLocation)
        {
            // True when both coordinates differ by at most one, a 3×3 block that includes the cell
            // itself; (3,1) accepts (4,2) but not (5,1).
            if ((otherLocation.x == x && otherLocation.y == y) ||
                (otherLocation.x == x - 1 && otherLocation.y == y - 1) ||
                (otherLocation.x == x - 1 && otherLocation.y == y) ||
                (otherLocation.x == x - 1 && otherLocation.y == y + 1) ||
                (otherLocation.x == x && otherLocation.y == y - 1) ||
                (otherLocation.x == x && otherLocation.y == y + 1) ||
                (otherLocation.x == x + 1 && otherLocation.y == y - 1) ||
                (otherLocation.x == x + 1 && otherLocation.y == y) ||
                (otherLocation.x == x + 1 && otherLocation.y == y + 1))
                return true;
            else
                return false;
        }
    }
}
