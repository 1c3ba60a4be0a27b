/*
 * Describes a court laid out along the x axis around a centre line at transform.position.x +
 * courtCenterPosX, and answers geometry queries through the ICourt interface. Those queries cover
 * the block band, the two half-court limits, a net band, mirrored attack zones, and serve and
 * side-centre points. Floor-level results use transform.position.y + floorAltitude. CourtZonesNull
 * returns fixed answers for the same interface. CourtZone is a horizontal segment with a centre
 * and a signed width, which AttackZone returns. Editor gizmos draw every boundary so the values
 * can be tuned in the scene.
 */
using System;
using UnityEngine;

public class CourtZonesController : MonoBehaviour, ICourt
{
    /// <summary>
    /// X offset of the court centre from this object; most queries add it to transform.position.x.
    /// </summary>
    public float courtCenterPosX;
    /// <summary>
    /// Floor height above this object's y; used by FloorHeight, the attack zone points and the
    /// serve and side-centre positions.
    /// </summary>
    public float floorAltitude;

    /// <summary>
    /// Half-width of the block band: the band spans centre ± blockZoneWidth.
    /// </summary>
    [Range(0f, 6.4f)]
    public float blockZoneWidth;
    /// <summary>
    /// Distance from the centre to each outer edge used by the court-zone and IsInCourt checks.
    /// </summary>
    [Range(0f, 6.4f)]
    public float courtZoneWidth;

    [Space(30)]
    [Header("Strefa ataku")]
    public float attackZoneOffset;

    public bool drawGizmosInEditor = true;
    /// <summary>
    /// Half-width of the net band that InNet excludes.
    /// </summary>
    public float netWidth = 0.5f;
    public float netHeight = 1f;
    public float attackZoneWidth = 1f;

    private Vector3 _netCenter;

    public Vector3 NetCenter
    {
        // Example: object at (2,0,0), courtCenterPosX 1, netHeight 1 gives (3,1,0).
        get { return transform.position + Vector3.up * netHeight + Vector3.right * courtCenterPosX; }
    }

    public float FloorHeight { get => transform.position.y + floorAltitude; }

    public bool IsPositionInBlockZone(Vector3 position)
    {
        // Both ends are inclusive. Example: object x 0, courtCenterPosX 0, blockZoneWidth 1.5
        // accepts x from -1.5 to 1.5.
        var blockZoneMin = transform.position.x + courtCenterPosX - blockZoneWidth;
        var blockZoneMax = transform.position.x + courtCenterPosX + blockZoneWidth;

        if (position.x >= blockZoneMin && position.x <= blockZoneMax)
        {
            return true;
        }

        return false;
    }

    public bool IsPositionInCourtZone(Vector3 checkingPosition)
    {
        if (IsPositionInLeftCourtZone(checkingPosition))
        {
            return true;
        }

        if (IsPositionInRightCourtZone(checkingPosition))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Any side value other than Left or Right returns true.
    /// </summary>
    public bool IsInCourtZone(CourtSide side, Vector3 position)
    {
        switch (side)
        {
            case CourtSide.Left:
                return IsPositionInLeftCourtZone(position);
            case CourtSide.Right:
                return IsPositionInRightCourtZone(position);
            default:
                return true;
        }
    }

    /// <summary>
    /// Only a lower bound is checked, so any point right of centre - courtZoneWidth and outside the
    /// net band passes, including points on the right half. Example: centre 0, courtZoneWidth 6,
    /// netWidth 0.5: x -5 and 3 pass, x -7 and 0.2 fail.
    /// </summary>
    public bool IsPositionInLeftCourtZone(Vector3 position)
    {
        float min = transform.position.x + courtCenterPosX;
        if (!InNet(position) && position.x >= min - courtZoneWidth)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirror of the left check: only the upper bound centre + courtZoneWidth is tested, plus the
    /// net exclusion.
    /// </summary>
    public bool IsPositionInRightCourtZone(Vector3 position)
    {
        float max = transform.position.x + courtCenterPosX + courtZoneWidth;
        if (!InNet(position) && position.x <= max)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Bounds are exclusive and come from courtCenterPosX alone, without transform.position.x. With
    /// netWidth 0.5 and courtCenterPosX 0, x 0.5 counts as outside the net.
    /// </summary>
    private bool InNet(Vector3 position)
    {
        var xMin = courtCenterPosX - netWidth;
        var xMax = courtCenterPosX + netWidth;

        return position.x > xMin && position.x < xMax;
    }

    /// <summary>
    /// Lines are 10 units tall, centred on the object's y at z 0. Green marks the centre, red the
    /// block edges and yellow the court edges. A magenta box marks the net band, a green sphere
    /// NetCenter, a blue sphere the floor point, and green boxes the attack zones.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (drawGizmosInEditor)
        {
            Gizmos.color = Color.green;

            var centerMin = new Vector3(transform.position.x + courtCenterPosX, transform.position.y - 5, 0);
            var centerMax = new Vector3(transform.position.x + courtCenterPosX, transform.position.y + 5, 0);
            Gizmos.DrawLine(centerMin, centerMax);

            Gizmos.color = Color.red;

            var blockZoneLeftMin = new Vector3(transform.position.x + courtCenterPosX - blockZoneWidth,
                transform.position.y - 5, 0);
            var blockZoneLeftMax = new Vector3(transform.position.x + courtCenterPosX - blockZoneWidth,
                transform.position.y + 5, 0);
            var blockZoneRightMin = new Vector3(transform.position.x + courtCenterPosX + blockZoneWidth,
                transform.position.y - 5, 0);
            var blockZoneRightMax = new Vector3(transform.position.x + courtCenterPosX + blockZoneWidth,
                transform.position.y + 5, 0);

            Gizmos.DrawLine(blockZoneLeftMin, blockZoneLeftMax);
            Gizmos.DrawLine(blockZoneRightMin, blockZoneRightMax);

            Gizmos.color = Color.yellow;
            var zoneLeftMin = new Vector3(transform.position.x + courtCenterPosX - courtZoneWidth,
                transform.position.y - 5, 0);
            var zoneLeftMax = new Vector3(transform.position.x + courtCenterPosX - courtZoneWidth,
                transform.position.y + 5, 0);
            var zoneRightMin = new Vector3(transform.position.x + courtCenterPosX + courtZoneWidth,
                transform.position.y - 5, 0);
            var zoneRightMax = new Vector3(transform.position.x + courtCenterPosX + courtZoneWidth,
                transform.position.y + 5, 0);

            Gizmos.DrawLine(zoneLeftMin, zoneLeftMax);
            Gizmos.DrawLine(zoneRightMin, zoneRightMax);

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(transform.position + Vector3.right * courtCenterPosX, new Vector3(2 * netWidth, 10, 1));

            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position + Vector3.up * netHeight + Vector3.right * courtCenterPosX, 0.1f);

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position + Vector3.up * floorAltitude + Vector3.right * courtCenterPosX, 0.1f);

            Gizmos.color = Color.green;
            DrawZone(attackZoneOffset, attackZoneWidth);
        }
    }

    private void DrawZone(float zoneOffset, float zoneWidth)
    {
        // Each box is 4.5 units tall and zoneWidth wide and deep, placed zoneOffset to either side
        // of NetCenter.
        Gizmos.DrawWireCube(NetCenter + Vector3.right * zoneOffset, Vector3.up * 4.5f + new Vector3(1, 0, 1) * zoneWidth);
        Gizmos.DrawWireCube(NetCenter + Vector3.left * zoneOffset, Vector3.up * 4.5f + new Vector3(1, 0, 1) * zoneWidth);
    }

    /// <summary>
    /// Returns only the x of the net band edge on the given side; Right and any other value give
    /// the right edge. The value is not offset by transform.position.
    /// </summary>
    public Vector3 NetPosition(CourtSide side)
    {
        switch (side)
        {
            case CourtSide.Left:
                return new Vector3(courtCenterPosX - netWidth, 0, 0); ;
            default:
                return new Vector3(courtCenterPosX + netWidth, 0, 0); ;
        }
    }

    public bool IsNetCloser(Vector3 isClose, Vector3 closerThan, CourtSide side)
    {
        // Distances are horizontal only. Example: side Left, courtCenterPosX 0, netWidth 0.5 puts
        // the edge at -0.5. isClose -1 (0.5 away) against closerThan -3 (2.5 away) returns true,
        // unless isClose lies inside the net band.
        float closerDist = Mathf.Abs(isClose.x - NetPosition(side).x);
        float furtherDist = Mathf.Abs(closerThan.x - NetPosition(side).x);

        return !InNet(isClose) && closerDist < furtherDist;
    }

    /// <summary>
    /// Zwraca miejsce ataku
    /// </summary>
    CourtZone ICourt.AttackZone(CourtSide side)
    {
        // Left gets a zone centred at NetCenter.x + offset; other sides are mirrored with a
        // negative width, which swaps the order of Begining and End. Example: NetCenter.x 0,
        // offset 2, width 1. Left gives Begining 1.5 and End 2.5. Right gives centre -2, Begining
        // -1.5 and End -2.5.
        switch (side)
        {
            case CourtSide.Left:
                return new CourtZone(new Vector2(NetCenter.x + attackZoneOffset, transform.position.y + floorAltitude),
                    attackZoneWidth);
            default:
                return new CourtZone(new Vector2(NetCenter.x - attackZoneOffset, transform.position.y + floorAltitude),
                    -attackZoneWidth);
        }
    }

    /// <summary>
    /// Gives the same x as AttackZone(side).End, computed directly from the fields.
    /// </summary>
    public Vector2 EndOfAttackZone(CourtSide attackerCourtSide)
    {
        var retPoint = new Vector2();
        retPoint.y = transform.position.y + floorAltitude;
        if (attackerCourtSide == CourtSide.Left)
        {
            retPoint.x = transform.position.x + courtCenterPosX + attackZoneOffset + attackZoneWidth * 0.5f;
        }
        else
        {
            retPoint.x = transform.position.x + courtCenterPosX - attackZoneOffset - attackZoneWidth * 0.5f;
        }

        return retPoint;
    }

    /// <summary>
    /// Gives the same x as AttackZone(side).Begining.
    /// </summary>
    public Vector2 BeginningOfAttackZone(CourtSide attackerCourtSide)
    {
        var retPoint = new Vector2();
        retPoint.y = transform.position.y + floorAltitude;
        if (attackerCourtSide == CourtSide.Left)
        {
            retPoint.x = transform.position.x + courtCenterPosX + attackZoneOffset - attackZoneWidth * 0.5f;
        }
        else
        {
            retPoint.x = transform.position.x + courtCenterPosX - attackZoneOffset + attackZoneWidth * 0.5f;
        }

        return retPoint;
    }

    public bool IsInCourt(Vector3 position)
    {
        float min = transform.position.x + courtCenterPosX;
        float max = transform.position.x + courtCenterPosX;

        // min and max are both the centre, so the test is centre ± courtZoneWidth inclusive. The
        // net band is not excluded here.
        return position.x >= min - courtZoneWidth && position.x <= max + courtZoneWidth;
    }

    public Vector3 ServePosition(CourtSide side)
    {
        switch (side)
        {
            case CourtSide.Left:
                // X is fixed at ±6.1 and ignores transform.position and courtCenterPosX; only y
                // follows the floor.
                return new Vector3(-6.1f, transform.position.y + floorAltitude, 0);
            default:
                return new Vector3(6.1f, transform.position.y + floorAltitude, 0);
        }
    }

    public Vector3 CourtSideCenter(CourtSide side)
    {
        switch (side)
        {
            case CourtSide.Left:
                // X is fixed at ±3, like the serve positions; only y follows the floor.
                return new Vector3(-3, transform.position.y + floorAltitude, 0);
            default:
                return new Vector3(3, transform.position.y + floorAltitude, 0);
        }
    }

    public CourtSide GetCourtSide(Vector3 position)
    {
        // A point exactly on the centre line counts as Right.
        if (position.x < transform.position.x + courtCenterPosX)
        {
            return CourtSide.Left;
        }
        else
        {
            return CourtSide.Right;
        }
    }
}

/// <summary>
/// ICourt with fixed answers: every point is in the court and in each court zone, none is in the
/// block zone, IsNetCloser is always true, all positions are zero and the side is always Left.
/// </summary>
public class CourtZonesNull : ICourt
{
    public Vector3 NetCenter { get { return Vector3.zero; } }

    public float FloorHeight => 0f;

    public CourtZone AttackZone(CourtSide side)
    {
        return new CourtZone(Vector2.zero, 0);
    }

    public bool IsInCourtZone(CourtSide side, Vector3 position)
    {
        return true;
    }

    public bool IsNetCloser(Vector3 isClose, Vector3 closerThan, CourtSide side)
    {
        return true;
    }

    public bool IsPositionInBlockZone(Vector3 position)
    {
        return false;
    }

    public Vector3 NetPosition(CourtSide side)
    {
        return Vector3.zero;
    }

    public Vector2 EndOfAttackZone(CourtSide side)
    {
        return Vector2.zero;
    }

    public Vector2 BeginningOfAttackZone(CourtSide side)
    {
        return Vector2.zero;
    }

    public bool IsInCourt(Vector3 position)
    {
        return true;
    }

    public Vector3 ServePosition(CourtSide side)
    {
        return Vector3.zero;
    }

    public Vector3 CourtSideCenter(CourtSide side)
    {
        return Vector3.zero;
    }

    public CourtSide GetCourtSide(Vector3 position)
    {
        return CourtSide.Left;
    }
}

/// <summary>
/// Horizontal segment on the floor: Begining = Center - Offset and End = Center + Offset, where
/// Offset is half the signed width along x.
/// </summary>
public struct CourtZone
{
    private Vector2 center;
    private Vector2 offset;
    private float width;

    public CourtZone(Vector2 center, float width)
    {
        this.center = center;
        this.width = width;
        // Offset is fixed here. Setting Width later changes RandomInZonePosition and
        // InZonePosition, but not Offset, Begining or End.
        this.offset = Vector2.right * this.width * 0.5f;
    }

    public Vector2 Center { get => center; set { center = value; } }
    public float Width { get => width; set { width = value; } }
    public Vector2 Begining { get { return Center - Offset; } }
    public Vector2 End { get { return Center + Offset; } }
    public Vector2 Offset { get => offset; }

    public Vector2 RandomInZonePosition()
    {
        return center + Vector2.right * UnityEngine.Random.Range(-width * 0.5f, width * 0.5f);
    }

    public Vector2 InZonePosition(float progress)
    {
        // Lerp clamps progress to 0..1: 0 gives the Begining side and 1 the End side. Example:
        // centre 0, width 4, progress 0.25 gives x -1.
        return center + Vector2.right * Mathf.Lerp(-width * 0.5f, width * 0.5f, progress);
    }

    public override string ToString()
    {
        return string.Format("Type: {0}, Center: {1}, Width: {2}",this.GetType().ToString(), Center, Width);
    }
}
