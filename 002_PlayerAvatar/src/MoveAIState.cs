/*
 * Steers the AI along the floor. When a ball is heading toward its side, it walks to the predicted
 * landing x; otherwise it walks to a home position or stands still. Inside the movement threshold
 * of the target it stops and switches to idle. Each check may switch to a ground attack, and a
 * jump overrides that when air attacks were rolled for. Both the home-position and air-attack
 * choices are rolled once on entry.
 */
using UnityEngine;

public class MoveAIState : AIStateImplementation
{
    /// <summary>
    /// Added to the landing prediction: y raises the height at which the landing x is measured, and
    /// x shifts the target. The constructor sets y to the player's vertical center offset.
    /// </summary>
    private Vector2 ballLandingOffset = Vector2.zero;

    private MoveToGroundAttackConditions moveToGroundAttackConditions;
    private IdleToJumpConditions idleToJumpConditions;
    private BallBehaviourComputations ballBehaviourComputations;
    private bool moveTowardsSpecificPosition;
    private bool useAirAttack;

    public Vector2 BallLandingOffset
    {
        get => ballLandingOffset;
        set => ballLandingOffset = value;
    }

    /// <summary>
    /// The home position is offset toward +x on the right side and -x on the left. For example,
    /// right side, center x 5 and positionToStayIn 2 give a target of 7.
    /// </summary>
    public float MoveTowardsOffsetSign => Player.CourtSide == CourtSide.Right ? 1 : -1;
    public float HitDirection => Player.CourtSide == CourtSide.Left ? 1 : -1;

    public MoveAIState(PlayerAvatar.Player player) : base(player)
    {
        moveToGroundAttackConditions = new MoveToGroundAttackConditions(Player);
        idleToJumpConditions = new IdleToJumpConditions(Player);
        ballBehaviourComputations = new BallBehaviourComputations();
        BallLandingOffset = new Vector2(0, Player.VerticalCenterOffset);
    }

    public override void OnStateEnter()
    {
        SetMovingToSpecificPositionBehaviour();
        DecideOnUsingAirAttack();
    }

    public override void OnStateExit()
    {
    }

    public override AIState OnStateUpdate()
    {
        MoveAction();

        return base.OnStateUpdate();
    }
    
    public override AIStateType StateType()
    {
        return AIStateType.Move;
    }

    public override void CheckStateTransitConditions()
    {
        if (moveToGroundAttackConditions.CheckConditions())
        {
            forceStateExit = new GroundAttackAIState(Player, moveToGroundAttackConditions.timeToBallCollision);
        }

        idleToJumpConditions.UpdateBallComponent(Player.GetIncomingBall());
        if (idleToJumpConditions.CheckConditions() && useAirAttack)
        {
            forceStateExit = new JumpAIState(Player, idleToJumpConditions.timeToJump);
        }
    }

    private void DecideOnUsingAirAttack()
    {
        if (Random.Range(0f, 1f) < AIParameters.airAttackChance)
        {
            useAirAttack = true;
        }
    }

    private void MoveAction()
    {
        Ball ball = Player.GetIncomingBall();
        // A null ball, or one moving away, falls through to the home-position or stand-still
        // branch.
        if (ball != null && ballBehaviourComputations.IsBallGoingTowardsPlayer(ball.GetVelocity(), Player.CourtSide))
        {
            MoveTowardsBallLandingPlace(ball);
        }
        else
        {
            if (moveTowardsSpecificPosition)
            {
                MoveTowardsPosition(Player.Court.CourtSideCenter(Player.CourtSide).x +
                                    AIParameters.positionToStayIn * MoveTowardsOffsetSign);
            }
            else
            {
                Player.SetMovementInput(0);
            }
        }
    }

    private void MoveTowardsBallLandingPlace(Ball ball)
    {
        // Tracking starts only once (ballX - opponentX) * HitDirection is at most
        // -movementTowardsBallReactionDelay. For example, on the left side with a delay of 0.5 and
        // the opponent at x 6, a ball at 5.4 gives -0.6 and the AI moves. A ball at 5.8 gives
        // -0.2, and no input is set this frame.
        if ((ball.Transform.position.x - Player.OpponentPosition.x) * HitDirection <=
            -AIParameters.movementTowardsBallReactionDelay)
        {
            // The landing x is measured at floor height plus offset y, then shifted by offset x.
            float ballLandingPosition =
                ballBehaviourComputations.GetBallHorizontalPositionAtHeight(ball, Player.Court.FloorHeight + BallLandingOffset.y) + BallLandingOffset.x;
            MoveTowardsPosition(ballLandingPosition);
        }
    }

    private void MoveTowardsPosition(float targetPosition)
    {
        // A movementThreshold dead zone around the target avoids jittering left and right; inside
        // it the AI stops and goes idle.
        if (targetPosition > Player.transform.position.x + PlayerAI.movementThreshold)
        {
            Player.SetMovementInput(1f);
        }
        else if (targetPosition < Player.transform.position.x - PlayerAI.movementThreshold)
        {
            Player.SetMovementInput(-1f);
        }
        else
        {
            Player.SetMovementInput(0);
            forceStateExit = new IdleAIState(Player);
        }
    }

    private void SetMovingToSpecificPositionBehaviour()
    {
        // The roll is inclusive, so a chance of 1 always keeps the AI on its home position between
        // balls.
        if (Random.Range(0f, 1f) <= AIParameters.chanceToStayInSpecificPosition)
        {
            moveTowardsSpecificPosition = true;
        }
    }
}
