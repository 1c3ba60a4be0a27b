using UnityEngine;

/// <summary>
/// Computer opponent stands still in the air and presses hit either on overlap (Close) or after a
/// short delay (Far).
/// </summary>
public class AirAttackAIState : AIStateImplementation
{
    private enum HitType
    {
        Close,
        Far
    }
    private Ball ball;
    private float stateTime = 0;
    private HitType hitType;

    public AirAttackAIState(PlayerAvatar.Player player) : base(player)
    {
        this.ball = player.GetIncomingBall();
        // Listens for any player hitting the ball; OnStateExit must unregister or the handler
        // stays live after the state ends.
        PlayerAvatar.PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);
    }
    void OnPlayerHitBall(PlayerAvatar.Player player, Ball ball)
    {
        // Picked up by base OnStateUpdate on the next update, switching back to movement.
        this.forceStateExit = new MoveAIState(this.Player);
    }
    public override void OnStateEnter()
    {
        this.CalculateHitType();
    }
    public override AIState OnStateUpdate()
    {
        // Zero input keeps the avatar from drifting while waiting to strike.
        this.Player.SetMovementInput(0);
        this.CheckForHitConditions();
        this.stateTime += Time.deltaTime;
        return base.OnStateUpdate();
    }
    public override void OnStateExit()
    {
        PlayerAvatar.PlayerObservers.OnPlayerHitBall.Unregister(this.OnPlayerHitBall);
    }
    public override AIStateType StateType()
    {
        return AIStateType.AirAttack;
    }
    public override void CheckStateTransitConditions()
    { }

    void CheckForHitConditions()
    {
        if (this.ball == null) { return; }
        if (this.hitType == HitType.Close)
        {

            // Close hit waits until the ball is inside the air-attack capsule.
            if (Player.BodyParts.GetBodyPartTracker(PlayerAvatar.TriggerType.AirAttack).CapsuleCollider.OverlapPoint(this.ball.Transform.position))
            {
                this.HitBall();
            }
        }
        else if (this.hitType == HitType.Far)
        {
            // Far hit fires 0.075 seconds into the state, wherever the ball is.
            if (this.stateTime >= 0.075f)
            {
                this.HitBall();
            }
        }
    }
    void HitBall()
    {
        this.Player.SetButtonPressInput("HitAction");
    }
    void CalculateHitType()
    {

        // Chances stack as cumulative thresholds, e.g. 0.3 and 0.4 give random up to 0.3, opponent
        // up to 0.7, the rest specific points. Sums above 1 leave later branches unreachable.
        float percent = UnityEngine.Random.Range(0f, 1f);
        float chanceToHitRandomPosition = AIParameters.airAttackChanceToHitRandomPos;
        float chanceToHitOpponentPosition = chanceToHitRandomPosition + AIParameters.airAttackChanceToHitOpponentPos;
        if (percent <= chanceToHitRandomPosition)//chance to hit on the random position on his part of the field
        {
            this.GetRandomPosHit();
        }
        else if (percent <= chanceToHitOpponentPosition)//chance to hit where oponent is standing with a bit of offset or without
        {
            this.GetOpponentBaseHitPos();
        }
        else//chance to hit on a beginning or to the end of the court
        {
            this.GetSpecificPointPos();
        }
    }
    void GetRandomPosHit()
    {
        //chance to hit with a low attack
        if (Random.Range(0f, 1f) <= 0.5f)
        {
            this.hitType = HitType.Close;
        }
        //chance to hit with a tap attack
        else
        {
            this.hitType = HitType.Far;
        }
    }
    void GetOpponentBaseHitPos()
    {
        float offset = 0;
        if (AIParameters.airAttackHitAwayFromOpponentPos == true)
        {
            // An offset of 10 shifts the target away from the opponent before measuring distance.
            offset = 10;
        }
        FromPlayerDistanceComputer computer = new FromPlayerDistanceComputer(this.Player, offset);
        float zonePosition = computer.GetZonePosition();
        // Zone positions up to 0.5 use the close hit, farther ones the delayed hit.
        if (zonePosition <= 0.5f)
        {
            this.hitType = HitType.Close;//Close
        }
        else
        {
            this.hitType = HitType.Far;//Far
        }
    }
    void GetSpecificPointPos()
    {

        float percent = UnityEngine.Random.Range(0f, 1f);
        float chanceToHitCourtBegging = AIParameters.airAttackChanceToHitCourtBeginning;
        float chanceToHitCourtEnding = chanceToHitCourtBegging + AIParameters.airAttackChanceToHitCourtEnd;
        if (percent <= chanceToHitCourtBegging)//chance to hit court beginning
        {
            this.hitType = HitType.Close;
        }
        else if (percent <= chanceToHitCourtEnding)//chance to hit court end
        {
            this.hitType = HitType.Far;
        }
        else
        {
            // Leftover probability falls back to an even random close or far choice.
            this.GetRandomPosHit();
        }
    }
}
