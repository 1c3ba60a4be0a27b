/*
 * Runs a ground top hit. Entering the state keeps only the player's vertical velocity, plays the
 * top hit animation, spends stamina, starts timing the press and hooks a callback to right-hand
 * collisions. The first ball the hand touches gets a velocity aimed above the net. The press
 * length sets how far into the attack zone the shot is aimed. Each update keeps re-steering that
 * ball until the button is released or the press passes the time limit. The state returns
 * StandingState when its animation completes, and OnStateExit removes both callbacks it
 * registered.
 */
using System;
using UnityEngine;

namespace PlayerAvatar
{
    class GroundTopHitState : AvatarStateImplementation, IActionButtonReleaseState, IBallTrajectoryUpdater
    {
        /// <summary>
        /// The share of the 0.2 s press window that has passed since the state was entered, clamped
        /// to 0..1. For example, 0.1 s gives 0.5. Unlike PressTime it ignores releaseTime, so only
        /// the indicator's release gate stops it from growing.
        /// </summary>
        private float HitPower { get => Mathf.Clamp((Time.realtimeSinceStartup - pressTime) / maxHitButtonPressTime, 0f, 1f); }

        private bool computeHit = true;

        /// <summary>
        /// These five tuning values are copied into HitComputer in the constructor, so changing the
        /// fields afterwards does not affect the hit.
        /// </summary>
        private float minHitMagnitude = 7.5f;
        private float maxHitMagnitude = 10.9f;
        private float maxHitButtonPressTime = 0.2f;
        private float maxHitAngle = 75f;
        private float minHitAngle = 30f;

        private bool finished;
        private string hitAnimation;

        /// <summary>
        /// -1 means no explicit release yet. ReleaseTime then falls back to the current time.
        /// </summary>
        private float releaseTime = -1f;
        /// <summary>
        /// Limits the state to a single hit. OnBallHit ignores further contacts once this is set,
        /// and it also turns on per-frame steering in UpdateBallVelocityAfterHit.
        /// </summary>
        private bool ballHitInThisState;

        private Ball ball;
        private HitComputer hitComputer;
        private float pressTime;
        private bool buttonReleased;
        /// <summary>
        /// Cleared in OnStateExit so that UpdateHitPowerIndicator stops writing to the player's
        /// indicator.
        /// </summary>
        private Player currentStateOwnerPlayer;

        public GroundTopHitState(Player player) : base(player)
        {
            hitComputer = new HitComputer(minHitMagnitude, maxHitMagnitude, minHitAngle, maxHitAngle);
            currentStateOwnerPlayer = player;
        }

        public override void OnStateEnter()
        {
            hitAnimation = Player.Animator.PlayTopHitAnimation();
            // Multiplying component-wise by (0, 1) zeroes the horizontal speed and keeps the
            // vertical speed. For example, (3, -2) becomes (0, -2).
            Player.SetVelocity(Player.GetVelocity() * Vector2.up);
            Player.Animator.RegisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.SetBodyPartTrackerOnCollisionAction(TriggerType.RightHand, OnBallHit);
            // The press duration is measured from state entry. PressTime, HitPower and HitProgress
            // all depend on this value.
            pressTime = Time.realtimeSinceStartup;
            Player.ConsumeStamina(StaminaValues.TopHitStaminaCost);
        }

        private void OnAnimationCompleted(string animationName)
        {
            // Completion callbacks for other animations are ignored. Only the clip started in
            // OnStateEnter ends the state.
            if (hitAnimation == animationName)
            {
                finished = true;
            }
        }

        public override void OnStateExit()
        {
            // These calls must mirror the two registrations in OnStateEnter. Otherwise the
            // callbacks would keep reaching this state after it ends.
            Player.Animator.UnregisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.RemoveOnCollisionActionFromBodyPartTracker(TriggerType.RightHand, OnBallHit);
            currentStateOwnerPlayer = null;
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            base.OnStateUpdate(horizontal);

            UpdateHitPowerIndicator();
            // Runs before UpdateBallVelocityAfterHit, so the frame in which the press passes the
            // limit already stops the steering.
            CheckForMaxPressTime();
            UpdateBallVelocityAfterHit();

            if (finished)
			{
                return new StandingState(Player);
			}
            else
			{
                return null;
			}
        }

        private void CheckForMaxPressTime()
        {
            // An over-long hold counts as a release, but releaseTime stays -1. PressTime keeps
            // growing, which HitProgress clamps at 1 anyway.
            if (PressTime > maxHitButtonPressTime)
            {
                buttonReleased = true;
            }
        }

        private void UpdateBallVelocityAfterHit()
        {
            if (ballHitInThisState && !buttonReleased && ball != null)
            {
                Vector2 hitPosition = HitPosition();
                float ballAngle = Vector2Extension.GetRotation(ball.GetVelocity().ToVector2());
                // The aim point is half a unit above the net's center. OnBallHit uses the same
                // point.
                Vector2 netCenter = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
                Vector2 velocity = hitComputer.CalculateBallVelocityAfterHit(hitPosition, netCenter, -Physics2D.gravity.y, ball.Transform.position, HitDirection, HitProgress(), ballAngle);
                ball.SetVelocity(velocity);
            }
        }

        public override AvatarStateType StateType()
		{
            return AvatarStateType.TopHit;
		}
        
        private void OnBallHit(Collision2D collision)
        {
            // Only the first usable contact counts. A non-ball collider or a rejected velocity
            // leaves ballHitInThisState false, so a later contact can still hit.
            if (!ballHitInThisState && computeHit)
            {
                ball = collision.gameObject.GetComponent<Ball>();
                if (ball == null)
                {
                    return;
                }

                Vector2 hitPosition = HitPosition();
                Vector2 netCenter = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
                Vector2 hitVelocity = hitComputer.CalculateHitVelocity(hitPosition, netCenter, -Physics2D.gravity.y, ball.Transform.position, HitDirection, HitProgress());

                // A result equal to Vector2.negativeInfinity is treated as no hit, and the ball is
                // left untouched.
                if (hitVelocity.Equals(Vector2.negativeInfinity))
				{
                    return;
				}

                ball.HitBall(hitVelocity);

                ballHitInThisState = true;
                // The sound volume follows the press-based progress at the moment of contact.
                PlayBallHitSound(HitProgress());
                PlayerObservers.OnPlayerHitBall.Rise(Player, ball);
                PlayerObservers.OnPlayerGroundBallHit.Rise(Player, ball);
            }
        }

        private Vector2 HitPosition()
        {
            float normalizedHitProgress = HitProgress();

            float groundAttackMinRange = Player.PlayerStatistics.groundAttackMinRange.Value;
            float groundAttackMaxRange = Player.PlayerStatistics.groundAttackMaxRange.Value;
            // Maps the progress into the player's ground attack range. For example, min 0.3, max
            // 0.9 and progress 0.5 give 0.3 + 0.5 × 0.6 = 0.6.
            normalizedHitProgress = groundAttackMinRange + normalizedHitProgress * (groundAttackMaxRange - groundAttackMinRange);
            
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(normalizedHitProgress);
        }

        private float HitProgress()
        {
            // Press fraction, with the first 20% treated as zero and the rest stretched back to
            // 0..1. For example, 0.1 s gives 0.5, then (0.5 − 0.2) / 0.8 = 0.375. Any press of
            // 0.04 s or less gives 0.
            return Mathf.Clamp01((Mathf.Clamp01(PressTime / maxHitButtonPressTime) - 0.2f) / (1f - 0.2f));
        }

        /// <summary>
        /// The button type is not checked, so any action release counts.
        /// </summary>
        public AvatarState OnActionButtonReleased(string buttonType)
        {
            // The release ends the steering; the state still ends when the animation completes,
            // not on release.
            releaseTime = Time.realtimeSinceStartup;
            buttonReleased = true;
            return null;
        }

        public float ReleaseTime
        {
            get
            {
                if (releaseTime != -1f)
                {
                    return releaseTime;
                }
                else
                {
                    return Time.realtimeSinceStartup;
                }
            }
        }
        /// <summary>
        /// Grows while the button is held and freezes at the explicit release.
        /// </summary>
        public float PressTime { get => ReleaseTime - pressTime; }
        /// <summary>
        /// +1 toward the right for the left court side, -1 for any other side.
        /// </summary>
        public float HitDirection { get => Player.CourtSide == CourtSide.Left ? 1 : -1; }
        public bool IsBallTrajectoryUpdating()
        {
            return ballHitInThisState && !buttonReleased;
        }

        private void UpdateHitPowerIndicator()
        {
            // The indicator stops updating at an explicit release or once the state has exited.
            if (releaseTime < 0 && currentStateOwnerPlayer != null)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }

        private void PlayBallHitSound(float hitForce)
        {
            // The integer Range excludes its upper bound, so one of ten sounds (1–10) is picked.
            int randomSound = UnityEngine.Random.Range(1, 11);
            string soundToPlay = "snd_shoot_up_" + randomSound;

            GameObject sound = Singleton<AudioController>.instance.Play(soundToPlay, null);
            if (sound != null)
			{
                // Volume runs from 0.7 to 1.0. For example, progress 0.375 gives 0.8125.
                sound.GetComponent<AudioSource>().volume = 0.7f + 0.3f * hitForce;
            }

            // The hit is counted even when no sound object was returned.
            Singleton<AudioController>.instance.reactionSoundsController.CountHit(Player);
        }
    }
}
