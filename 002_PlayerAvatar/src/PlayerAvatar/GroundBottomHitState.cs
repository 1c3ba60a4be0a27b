/*
 * Ground hit from below: on entry the player stops horizontally, plays the hit animation, pays
 * stamina and listens for ball contact on the right hand. The first contact sends the ball toward
 * an attack-zone point chosen from the hold time. While the button stays down, the ball's velocity
 * keeps being recalculated toward a target that moves with the growing hold. Holding past 0.2 s
 * counts as a release, and the state returns to standing only after the animation has finished and
 * the button counts as released.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class GroundBottomHitState : AvatarStateImplementation, IActionButtonReleaseState, IBallTrajectoryUpdater
    {
        private bool finished;
        private string hitAnimation;
        private bool computeHit = true;
        private float minHitMagnitude = 7.5f;
        private float maxHitMagnitude = 10.9f;
        private float maxHitButtonPressTime = 0.2f;
        private float maxHitAngle = 65f;
        private float minHitAngle = 30f;
        private bool ballHitInThisState;
        private float pressTime;
        private float HitPower {get => Mathf.Clamp((Time.realtimeSinceStartup-pressTime)/maxHitButtonPressTime, 0.0f, 1.0f);}
        private float releaseTime = -1;
        private bool buttonReleased;
        private Ball ball;
        private HitComputer hitComputer;
        private Player currentStateOwnerPlayer;

        public GroundBottomHitState(Player player) : base(player)
        {
            hitComputer = new HitComputer(minHitMagnitude, maxHitMagnitude, minHitAngle, maxHitAngle);
            currentStateOwnerPlayer = player;
        }

        public override void OnStateEnter()
        {
            // Multiplying component-wise by (0,1) keeps vertical speed and drops horizontal speed.
            Player.SetVelocity(Player.GetVelocity()*Vector2.up);
            hitAnimation = Player.Animator.PlayBottomHitAnimation();
            Player.Animator.RegisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.SetBodyPartTrackerOnCollisionAction(TriggerType.RightHand, OnBallHit);
            // Hold time starts at entry on the real-time clock.
            pressTime = Time.realtimeSinceStartup;
            Player.ConsumeStamina(StaminaValues.BottomHitStaminaCost);
        }

        private void OnAnimationCompleted(string animationName)
        {
            if (animationName == hitAnimation)
            {
                finished = true;
            }
        }

        public override void OnStateExit()
        {
            Player.Animator.UnregisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.RemoveOnCollisionActionFromBodyPartTracker(TriggerType.RightHand, OnBallHit);
            currentStateOwnerPlayer = null;
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            base.OnStateUpdate(horizontal);
            UpdateHitPowerIndicator();
            CheckForMaxPressTime();
            UpdateBallVelocityAfterHit();
            
            // Both are required: a quick tap still waits for the animation, and a finished
            // animation waits for a release or the 0.2 s cap.
            if (finished && buttonReleased)
            {
                return new StandingState(Player);
            }
            return null;
        }

        private void CheckForMaxPressTime()
        {
            // Auto-release after 0.2 s ends trajectory steering, but releaseTime stays -1, so
            // PressTime keeps counting and the indicator keeps being set, held at 1 by its clamp.
            if (PressTime > maxHitButtonPressTime)
            {
                buttonReleased = true;
            }
        }
        
        private void UpdateBallVelocityAfterHit()
        {
            // ball stays null until the first contact, so this guards the frames before a hit.
            if (ballHitInThisState && buttonReleased==false && ball != null)
            {
                Vector2 hitPosition = HitPosition();
                Vector2 ballVelocity = ball.GetVelocity().ToVector2();
                Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
                float ballVelocityRotation = ballVelocity.GetRotation();
                // The current HitProgress is passed, so the recalculated shot follows the growing
                // hold.
                Vector2 newHitVelocity = hitComputer.CalculateBallVelocityAfterHit(hitPosition, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, HitProgress(), ballVelocityRotation);
                ball.SetVelocity(newHitVelocity);
            }
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.BottomHit;
        }

        private void OnBallHit(Collision2D collision)
        {
            // Only one hit lands per state, and contacts with objects that have no Ball component
            // are ignored.
            if (!ballHitInThisState && computeHit)
            {
                ball = collision.gameObject.GetComponent<Ball>();
                if (ball == null) return;
                Vector2 hitPosition = HitPosition();
                Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
                Vector2 hitVelocity = hitComputer.CalculateHitVelocity(hitPosition, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, HitProgress());
                // A negativeInfinity result is treated as no hit, so the state stays ready for
                // another contact.
                if (hitVelocity.Equals(Vector2.negativeInfinity)) return;
                ball.HitBall(hitVelocity);
                ballHitInThisState = true;

                PlayBallHitSound(HitProgress());
                
                PlayerObservers.OnPlayerHitBall.Rise(Player, ball);
                PlayerObservers.OnPlayerGroundBallHit.Rise(Player, ball);
            }
        }

        /// <summary>
        /// HitProgress is mapped into the stat range before the zone point is found; with range 0.2
        /// to 0.6 and progress 0.5, the position is 0.2 + 0.5 × 0.4 = 0.4.
        /// </summary>
        private Vector2 HitPosition()
        {
            float hitProgress = HitProgress();

            float xAttackRangeStart = Player.PlayerStatistics.groundAttackMinRange.Value;
            float xAttackRangeEnd = Player.PlayerStatistics.groundAttackMaxRange.Value;
            hitProgress = xAttackRangeStart + hitProgress * (xAttackRangeEnd - xAttackRangeStart);
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(hitProgress);
        }

        /// <summary>
        /// Hold time over 0.2 s is clamped, with the first fifth dead. For example, 0.04 s or less
        /// gives 0, 0.12 s gives 0.5, and 0.2 s or more gives 1.
        /// </summary>
        private float HitProgress()
        {
            float clampedPressTime = Mathf.Clamp01(PressTime / maxHitButtonPressTime);
            return Mathf.Clamp01((clampedPressTime-0.2f) / 0.8f);
        }

        /// <summary>
        /// Any button release counts here, whatever buttonType is.
        /// </summary>
        public AvatarState OnActionButtonReleased(string buttonType)
        {
            releaseTime = Time.realtimeSinceStartup;
            buttonReleased = true;
            return null;
        }
        
        public bool IsBallTrajectoryUpdating()
        {
            return ballHitInThisState && buttonReleased == false;
        }

        private void UpdateHitPowerIndicator()
        {
            if (releaseTime < 0 && currentStateOwnerPlayer != null)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }

        private void PlayBallHitSound(float hitForce)
        {
            // Integer Random.Range excludes its upper bound, so one of eight sounds, numbered 1 to
            // 8, is chosen.
            int rand = UnityEngine.Random.Range(1, 9);

            string soundName = "snd_shoot_down_" + rand;

            GameObject soundObj = Singleton<AudioController>.instance.Play(soundName);

            if (soundObj != null)
            {
                // Volume runs from 0.7 with no hold to 1.0 at full, so progress 0.5 gives 0.85.
                // The hit is counted for reactions only when a sound object came back.
                soundObj.GetComponent<AudioSource>().volume = 0.7f + 0.3f * hitForce;

                Singleton<AudioController>.instance.reactionSoundsController.CountHit(Player);
            }
        }

        /// <summary>
        /// A releaseTime of -1 stands for a button still held, so the current real time is used.
        /// </summary>
        public float ReleaseTime
        {
            get
            {
                if (releaseTime != -1)
                {
                    return releaseTime;
                }
                else
                {
                    return Time.realtimeSinceStartup;
                }
            }
        }

        public float PressTime
        {
            get
            {
                return ReleaseTime - pressTime;
            }
        }

        /// <summary>
        /// Gives +1 on the left side and −1 otherwise, flipping the direction-dependent hit
        /// calculations.
        /// </summary>
        public float HitDirection { get => Player.CourtSide == CourtSide.Left ? 1 : -1; }
    }
}
