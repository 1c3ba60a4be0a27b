/*
 * Jump state: on entry it spends stamina, adds the jumpHeight statistic as upward velocity and
 * plays the jump animation and sound. Each update either returns MovingState once the player is
 * grounded and no longer rising, or applies extra fall acceleration and air steering. A HitAction
 * press switches to AirAttackState.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class JumpState : AvatarStateImplementation, IActionButtonState 
    {
        private VelocityCalculator velocityCalculator;

        public JumpState(Player player) : base(player)
        {
            velocityCalculator = new VelocityCalculator();
        }

        public override void OnStateEnter()
        {
            Player.ConsumeStamina(StaminaValues.JumpStaminaCost);
            Player.AddVelocity(Vector2.up * Player.PlayerStatistics.jumpHeight.Value);
            Player.Animator.OnJump();

            PlayJumpSound();
        }

        public override void OnStateExit()
        {
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            base.OnStateUpdate(horizontal);

            // The y <= 0 check keeps the jump from ending on its first frames, while the player
            // may still count as grounded but is moving up.
            if (Player.GetVelocity().y <= 0 && Player.IsGrounded)
            {
                return new MovingState(Player);
            }
            else
            {
                // Jump runs before Move, so Move reads a velocity that already includes this
                // frame's extra fall.
                Jump();
                Move(horizontal);
                return null;
            }
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.Jump;
        }

        private void PlayJumpSound()
        {
            GameObject sound = Singleton<AudioController>.instance.Play("snd_jump_button_click", null);
            if (sound != null)
			{
                // Player 1 gets full volume, player 2 gets 0.7, and any other id keeps the clip's
                // default.
                if (Player.Id == 1)
				{
                    sound.GetComponent<AudioSource>().volume = 1;
                }
                else if (Player.Id == 2)
				{
                    sound.GetComponent<AudioSource>().volume = 0.7f;
                }

                // Unlike the hit sound in GroundTopHitState, the jump is only counted when a sound
                // object was returned.
                Singleton<AudioController>.instance.reactionSoundsController.CountJump(Player);
            }
        }

        private void Jump()
        {
            // Once the vertical speed drops below the activeFallingVelocity statistic, each frame
            // adds fallingVelocity × deltaTime of downward speed.
            if (Player.GetVelocity().y < Player.PlayerStatistics.activeFallingVelocity.Value)
            {
                Player.AddVelocity(Vector2.down * Player.PlayerStatistics.fallingVelocity.Value * Time.deltaTime);
            }
        }

        private void Move(float horizontal)
        {
            Vector2 currentVelocity = Player.GetVelocity();

            if (Mathf.Abs(horizontal) > 0)
            {
                currentVelocity = velocityCalculator.Accelerate(currentVelocity, Player.PlayerStatistics.jumpVelocity.Value, Time.deltaTime, horizontal);
            }
            else
            {
                currentVelocity = velocityCalculator.Deccelerate(currentVelocity, Player.PlayerStatistics.jumpDecceleration.Value, Time.deltaTime);
            }

            Player.SetVelocity(currentVelocity);
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            if (buttonType == "HitAction")
            {
                return new AirAttackState(Player, buttonType);
            }

            return null;
        }
    }
}
