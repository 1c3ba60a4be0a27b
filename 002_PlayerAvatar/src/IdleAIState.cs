/*
 * Keeps the AI standing still and, on each transition check, picks the next state from three
 * condition objects. They are tested in the order move, ground attack, jump, and each match
 * overwrites forceStateExit. A later match therefore wins: a reachable ball beats moving, and a
 * jump beats both. Whether jumping is allowed is rolled once on entry against airAttackChance.
 */
using UnityEngine;

public class IdleAIState : AIStateImplementation
{
    private IdleToMoveConditions idleToMoveConditions;
    private IdleToGroundAttackConditions idleToGroundAttackConditions;
    private IdleToJumpConditions idleToJumpConditions;
    private bool useAirAttack;

    public IdleAIState(PlayerAvatar.Player player) : base(player)
    {
        idleToMoveConditions = new IdleToMoveConditions(Player);
        idleToGroundAttackConditions = new IdleToGroundAttackConditions(Player);
        idleToJumpConditions = new IdleToJumpConditions(Player);
    }

    public override void OnStateEnter()
    {
        DecideOnUsingAirAttack();
    }

    public override void OnStateExit()
    {
    }

    public override AIState OnStateUpdate()
    {
        Player.SetMovementInput(0);

        return base.OnStateUpdate();
    }
    
    public override AIStateType StateType()
    {
        return AIStateType.Idle;
    }

    public override void CheckStateTransitConditions()
    {
        // The move and jump conditions receive the current incoming ball before their check; the
        // ground attack conditions are checked without it.
        idleToMoveConditions.UpdateBallComponent(Player.GetIncomingBall());
        if (idleToMoveConditions.CheckConditions())
        {
            forceStateExit = new MoveAIState(Player);
        }

        if (idleToGroundAttackConditions.CheckConditions())
        {
            forceStateExit = new GroundAttackAIState(Player, idleToGroundAttackConditions.timeToBallCollision);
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
}
