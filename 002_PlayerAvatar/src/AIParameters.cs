/*
 * Holds the tunable numbers for one AI opponent as a ScriptableObject asset, created from the
 * asset menu and read by the AI states through their AIParameters property. Chances are compared
 * with a roll from Random.Range(0f, 1f). The per-target chances in each block are summed into
 * consecutive bands, so their order matters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AIParameters", menuName = "AIParameters", order = 1)]
public class AIParameters : ScriptableObject
{
    [Header("General")]
    public float airAttackChance;

    /// <summary>
    /// Outside a serve, a roll above one of these two chances turns a ground attack into a fake
    /// attack. The air value applies when the opponent air-attacked without a lob.
    /// </summary>
    public float successfulReboundOfGroundHitChance;
    public float successfulReboundOfAirHitChance;
    /// <summary>
    /// While the AI's count of successful hits is below this, rebound rolls outside a serve are
    /// skipped and the attack always goes ahead.
    /// </summary>
    public int minimalSuccessfulHits;
    
    [Header("Movement Parameters")]
    public float positionToStayIn;
    public float chanceToStayInSpecificPosition;

    public float movementTowardsBallReactionDelay;

    [Header("Superpower Parameters")]
    public bool useSuperpower;
    public float superpowerUseMinDelay;
    public float superpowerUseMaxDelay;
    
    [Header("Ground Attack Parameters")]
    public float groundAttackChanceToHitRandomPos;
    public float groundAttackMinRandomPos;
    public float groundAttackMaxRandomPos = 1f;
    public float groundAttackChanceToHitOpponentPos;
    public float groundAttackDistanceFromOpponentPos;

    public float groundAttackChanceToHitSpecificPos;
    public float groundAttackChanceToHitCourtBeginning;
    public float groundAttackChanceToHitCourtMiddle;
    public float groundAttackChanceToHitCourtEnd;

    public float groundAttackMinTrajectory;
    /// <summary>
    /// With defaults of 1, the top of each trajectory range is the full predicted time or velocity.
    /// </summary>
    public float groundAttackMaxTrajectory = 1f;
    
    [Header("Air Attack Parameters")]
    public float airAttackChanceToHitRandomPos;

    public float airAttackChanceToHitOpponentPos;
    public bool airAttackHitAwayFromOpponentPos;

    public float airAttackChanceToHitSpecificPos;
    public float airAttackChanceToHitCourtBeginning;
    public float airAttackChanceToHitCourtEnd;

    [Header("Serve Parameters")]
    public float serveStartDelayMin;
    public float serveStartDelayMax;
    public float serveMinTrajectory;
    public float serveMaxTrajectory = 1f;

    public float serveChanceToHitRandomPos;
    public float serveMinRandomPos;
    public float serveMaxRandomPos;
    public float serveChanceToHitSpecificPos;
    public float serveChanceToHitCourtBeginning;
    public float serveChanceToHitCourtMiddle;
    public float serveChanceToHitCourtEnd;

    [Header("Serve Rebound")]
    public float overheadServeReboundChance = 1f;
    public float floaterServeReboundChance = 1f;
    public float jumpServeReboundChance = 1f;
}
