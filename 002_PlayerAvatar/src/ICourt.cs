/*
 * Court geometry queries keyed by CourtSide: whether a position lies in the court, in a side's
 * zone or in the block zone, and where the net, serve spot, attack zone and side centre are.
 */
using UnityEngine;

public interface ICourt
{
    bool IsInCourt(Vector3 position);
    bool IsInCourtZone(CourtSide side, Vector3 position);
    bool IsPositionInBlockZone(Vector3 position);
    Vector3 NetPosition(CourtSide side);
    Vector3 NetCenter { get; }
    float FloorHeight { get; }
    
    bool IsNetCloser(Vector3 isClose, Vector3 closerThan, CourtSide side);
    CourtZone AttackZone(CourtSide side);
    Vector2 EndOfAttackZone(CourtSide side);
    Vector2 BeginningOfAttackZone(CourtSide side);
    Vector3 ServePosition(CourtSide side);   
    Vector3 CourtSideCenter(CourtSide side);
    CourtSide GetCourtSide(Vector3 position);
}
