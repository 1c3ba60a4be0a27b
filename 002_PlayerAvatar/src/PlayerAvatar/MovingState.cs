/*
 * Ground movement state: each update accelerates or decelerates the horizontal velocity from the
 * player's ground statistics, spends stamina in proportion to speed and drives the run animation.
 * With no input it returns StandingState after one deceleration step. HitAction leads to a ground
 * hit state from GroundHitFactory, and JumpAction leads to JumpState.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class MovingState : AvatarStateImplementation, IActionButtonState
    {
        private VelocityCalculator velocityCalculator;

        public MovingState(Player player) : base(player)
        {
            velocityCalculator = new VelocityCalculator();
        }

        public override void OnStateEnter()
        {
        }

        public override void OnStateExit()
        {
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            Move(horizontal);

            // The deceleration in Move has already been applied this frame before the state
            // switches.
            if (horizontal == 0)
            {
                return new StandingState(Player);
            }
            else
            { 
                return null;
            }
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.Moving;
        }

        private void Move(float horizontal)
        {
            Vector2 currentVelocity = Player.GetVelocity();
            
            if (Mathf.Abs(horizontal) > 0)
            {
                currentVelocity = velocityCalculator.Accelerate(currentVelocity, Player.PlayerStatistics.groundVelocity.Value, Time.deltaTime, horizontal);
            }
            else
            {
                currentVelocity = velocityCalculator.Deccelerate(currentVelocity, Player.PlayerStatistics.groundDecceleration.Value, Time.deltaTime);
            }

            Player.SetVelocity(currentVelocity);

            // Cost per second scales with the share of top speed. For example, at half the
            // groundVelocity statistic, half of MovingStaminaCost is spent per second.
            float staminaConsumption = Mathf.Abs(currentVelocity.x / Player.PlayerStatistics.groundVelocity.Value * StaminaValues.MovingStaminaCost) * Time.deltaTime;
            Player.ConsumeStamina(staminaConsumption);

            Player.Animator.OnMove(currentVelocity.x, Player.CourtSide);
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            switch (buttonType)
            {
                case "HitAction":
                    {
                        // GroundHitFactory chooses which ground hit state follows.
                        return GroundHitFactory.GetGroundHitState(Player);
                    }
                case "JumpAction":
                    {
                        return new JumpState(Player);
                    }
                default:
                    return null;
            }
        }
    }
}
