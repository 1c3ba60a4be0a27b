/*
 * Idle state on the ground. It stops horizontal motion on entry and regenerates stamina every
 * update. It leaves for MovingState on horizontal input, for a ground hit state on HitAction, or
 * for JumpState on JumpAction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlayerAvatar
{
    internal class StandingState : AvatarStateImplementation, IActionButtonState
    {
        List<string> idleAnimations;
        float lastAnimationTime;
        float animationRatio;

        public StandingState(Player player) : base(player)
        {
            idleAnimations = new List<string>() { AnimationNames.FindWD("happy"), AnimationNames.FindWD("slide"), AnimationNames.FindWD("serve_fail2") };
            animationRatio = 5f;
        }

        public override void OnStateEnter()
        {
            // Multiplying by Vector2.up keeps only the vertical velocity, so a player still in the
            // air keeps falling.
            Player.SetVelocity( Player.GetVelocity() * Vector2.up);
            Player.Animator.PlayIdleAnimation();
        }

        public override void OnStateExit()
        {
            
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            // Checked before the base update and regeneration, so a frame with input regenerates
            // nothing.
            if(Mathf.Abs(horizontal) > 0)
            {
                return new MovingState(Player);
            }

            base.OnStateUpdate(horizontal);

            RegenerateStamina();
            
            return null;
        }

        private void PlayRandomAnimation()
        {
            if (StateTime - lastAnimationTime > animationRatio)
            {
                int randomAnimation = UnityEngine.Random.Range(0, idleAnimations.Count);
                Player.Animator.PlayStandingAnimation(idleAnimations[randomAnimation]);
                lastAnimationTime = StateTime;
            }
        }

        private void RegenerateStamina()
        {
            // The rate is per second: regeneration 10 over a 0.02 s frame adds 0.2, and each call
            // raises OnStaminaChange.
            Player.AddStamina(Time.deltaTime * Player.PlayerStatistics.staminaRegeneration.Value);
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.Standing;
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            if(buttonType == "HitAction")
            {
                // GroundHitFactory picks a top or bottom hit from the incoming ball.
                return GroundHitFactory.GetGroundHitState(Player);
            }

            if (buttonType == "JumpAction")
            {
                return new JumpState(Player);
            }

            return null;
        }
    }
}
