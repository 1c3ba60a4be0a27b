/*
 * Maps Left to Right, and every other CourtSide value to Left.
 */
using UnityEngine;

public static class CourtSideExtension
{
    public static CourtSide Reverse(this CourtSide side)
    {
        switch (side)
        {
            case CourtSide.Left:
                return CourtSide.Right;
            default:
                return CourtSide.Left;
        }
    }
}
