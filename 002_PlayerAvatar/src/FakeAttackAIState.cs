/*
 * Makes the AI swing late on purpose. It stands still and fires a ground top hit 0.15 s after the
 * predicted contact time, or earlier if the ball leaves the right hand's collider first. The swing
 * switches the avatar straight into GroundTopHitState with the right hand collider turned off.
 * Exiting restores the colliders and removes the collision listener.
 */
using System.Collections.Generic;
using PlayerAvatar;
using UnityEngine;

public class FakeAttackAIState : AIStateImplementation
{
    private float toBallCollision;
    private bool actionButtonPressed;

    /// <summary>
    /// No swing is made while the avatar is in any of these states. The timer route retries every
    /// frame, but the collision route removes its listener even when the swing was refused.
    /// </summary>
    private List<AvatarStateType> dissalowedStates = new List<AvatarStateType>()
    {
        AvatarStateType.OnFire,
        AvatarStateType.OnStun,
        AvatarStateType.MoveToPosition,
        AvatarStateType.Idle
    };
    
    public FakeAttackAIState(Player player, float timeToBallCollision) : base(player)
    {
        toBallCollision = timeToBallCollision;
        toBallCollision += 0.15f; // cause in air attack does not count
    }
    
    public override void CheckStateTransitConditions()
    {
    }

    public override void OnStateEnter()
    {
        Player.BodyParts.GetBodyPartTracker(TriggerType.RightHand).onCollisionExit.AddListener(OnBodyPartCollisionExit);
    }

    private void OnBodyPartCollisionExit(Collision2D collision2D)
    {
        if (actionButtonPressed == false)
        {
            PressActionButton();
            Player.BodyParts.GetBodyPartTracker(TriggerType.RightHand).onCollisionExit.RemoveListener(OnBodyPartCollisionExit);
        }
    }

    public override void OnStateExit()
    {
        // The colliders and listener are restored here as well, so leaving before or after the
        // swing leaves nothing disabled or attached.
        Player.BodyParts.EnableCollider(true, TriggerType.RightHand);
        Player.BodyParts.EnableCollider(true, TriggerType.AirAttack);
        Player.BodyParts.GetBodyPartTracker(TriggerType.RightHand).onCollisionExit.RemoveListener(OnBodyPartCollisionExit);
    }

    public override AIState OnStateUpdate()
    {
        Player.SetMovementInput(0);

        if (actionButtonPressed == false)
        {
            toBallCollision -= Time.deltaTime;
            if (toBallCollision <= 0)
            {
                PressActionButton();
            }
        }

        return base.OnStateUpdate();
    }

    private void PressActionButton()
    {
        if (dissalowedStates.Contains(Player.PlayerStateType))
            return;
        
        Player.BodyParts.EnableCollider(false, TriggerType.RightHand);
        Player.SetState(new GroundTopHitState(Player));
        actionButtonPressed = true;
    }
    
    private float MoveDirection => Player.CourtSide == CourtSide.Left ? 1 : -1;
    
    public override AIStateType StateType()
    {
        return AIStateType.FakeAttack;
    }
}
