/*
 * Waits a given time while standing still, then taps the jump button and hands over to
 * AirAttackAIState. The press and release are sent in the same frame. ballHitInThisState stops the
 * jump from repeating if the state runs for more frames.
 */
using UnityEngine;

public class JumpAIState : AIStateImplementation
{
    private BallBehaviourComputations ballBehaviourComputations;
    private float stateTime;
    private float timeToJump;
    private bool ballHitInThisState;
    private AIState _movingState;
    public float HitDirection => Player.CourtSide == CourtSide.Left ? 1 : -1;
    
    public JumpAIState(PlayerAvatar.Player player, float timeToJump) : base(player)
    {
        ballBehaviourComputations = new BallBehaviourComputations();
        this.timeToJump = timeToJump;
        // This MoveAIState targets a point 3.5 above the floor. Its x offset works out to zero on
        // either side.
        _movingState = new MoveAIState(player);
        ((MoveAIState) _movingState).BallLandingOffset = new Vector2(-0f * HitDirection, 3.5f);
    }

    public override void OnStateEnter()
    {
    }

    public override AIState OnStateUpdate()
    {
        Player.SetMovementInput(0);
        stateTime += Time.deltaTime;
        CheckForJumpConditions();

        return base.OnStateUpdate();
    }

    public override void OnStateExit()
    {
    }

    public override AIStateType StateType()
    {
        return AIStateType.Jump;
    }

    public override void CheckStateTransitConditions()
    {
    }

    private void CheckForJumpConditions()
    {
        if (stateTime >= timeToJump && ballHitInThisState == false)
        {
            Jump();
        }
    }

    private void Jump()
    {
        Player.SetButtonPressInput("JumpAction");
        Player.SetButtonReleaseInput("JumpAction");
        forceStateExit = new AirAttackAIState(Player);
        ballHitInThisState = true;
    }
}
