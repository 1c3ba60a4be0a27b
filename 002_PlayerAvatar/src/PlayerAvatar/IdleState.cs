/*
 * Idle state that zeroes the player's velocity and plays the idle animation on entry, and has no
 * exit work.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class IdleState : AvatarStateImplementation, IActionButtonState 
    {
        public IdleState(Player player) : base(player)
        {
        }

        /// <summary>
        /// Every action button press is ignored, so the idle player cannot start a hit or a jump.
        /// </summary>
        public AvatarState OnActionButtonPressed(string buttonType)
        {
            return null;
        }

        public override void OnStateEnter()
        {
            Player.SetVelocity(Vector2.zero);
            Player.Animator.PlayIdleAnimation();
        }

        public override void OnStateExit()
        {
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.Idle;
        }
    }
}
