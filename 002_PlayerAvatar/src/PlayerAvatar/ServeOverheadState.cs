/*
 * Runs an overhead serve driven by HitAction presses. On entry a ball is spawned and pinned to the
 * hand. The first press tosses it up; the second starts the swing and hooks HitBall to the
 * RightHandServe tracker, which strikes once on contact. While the button stays held after
 * contact, for up to 0.2 s, each update reshapes the ball's velocity, and the hold time also
 * chooses the aim point in the attack zone. The state passes to StandingState after the hit
 * animation completes and the hold ends.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PlayerAvatar
{
    internal class ServeOverheadState : AvatarStateImplementation, IActionButtonState, IActionButtonReleaseState, IBallTrajectoryUpdater
    {
        /// <summary>
        /// Kept so HitVelocityProgressBasedOnBallHeight can compare the ball's current rise with
        /// the toss speed.
        /// </summary>
        float initialBallVelocity;
        bool isBallInHand;
        float minHitAngle;
        float maxHitAngle = 70f;
        /// <summary>
        /// The toss is armed first and the hit after the toss; both flags are false once the swing
        /// has begun.
        /// </summary>
        bool throwBallOnAction = true;
        bool hitBallOnAction;
        string animationName;
        bool stateFinished;
        /// <summary>
        /// Guards HitBall so repeated Stay callbacks strike the ball only once.
        /// </summary>
        bool ballHitInThisState = false;
        /// <summary>
        /// Set by a release or by holding past maxHitButtonPressTime; it ends steering and lets the
        /// state finish.
        /// </summary>
        bool buttonReleased = false;
        float throwBallMaxHeight = 1.4f;
        Ball ball;
        HitComputer hitComputer;
        Player currentStateOwnerPlayer;

        /// <summary>
        /// -1 means not yet pressed or released.
        /// </summary>
        float pressTime = -1f;
        float releaseTime = -1f;
        float maxHitButtonPressTime = 0.2f;

        public float HitDirection
        {
            get
            {
                return Player.CourtSide == CourtSide.Left ? 1 : -1;
            }
        }

        float HitPower
        {
            get
            {
                // The elapsed part of the 0.2 s window since the swing press, clamped; 0.1 s gives
                // 0.5.
                return Mathf.Clamp((Time.realtimeSinceStartup - pressTime) / maxHitButtonPressTime, 0, 1);
            }
        }

        public ServeOverheadState(Player player) : base(player)
        {
            minHitAngle = Player.PlayerStatistics.overheadServeMinAngle.Value;
            hitComputer = new HitComputer(0, 100, minHitAngle, maxHitAngle);
            currentStateOwnerPlayer = player;
        }

        public override void OnStateEnter()
        {
            Player.Animator.PlayServeIdleAnimation();
            SpawnBallInHand();
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            base.OnStateUpdate(horizontal);

            UpdateBallInHandPosition();
            UpdateHitPowerIndicator();

            // Checked before steering, so the frame that finishes the state does not steer the
            // ball.
            if (stateFinished && buttonReleased)
            {
                return new StandingState(Player);
            }

            CheckForMaxPressTime();
            UpdateBallVelocityAfterHit();

            return null;
        }

        private void CheckForMaxPressTime()
        {
            // The pressTime guard matters: before the swing press, PressTime would be the time
            // since startup plus one.
            if( pressTime > -1 && PressTime > maxHitButtonPressTime)
            {
                buttonReleased = true;
            }
        }

        private void UpdateBallVelocityAfterHit()
        {
            // The target stays just above the net, but the hit position moves with the growing
            // hold time, and the ball's current heading is passed as the curve angle.
            if (ballHitInThisState && !buttonReleased)
            {
                Vector2 hitPos = HitPosition();
                Vector2 currentBallVelocity = ball.GetVelocity().ToVector2();
                Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f; // hardcoded
                float curveAngle = currentBallVelocity.GetRotation();

                Vector2 newBallVelocity = hitComputer.CalculateBallVelocityAfterHit( hitPos, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, 0f, curveAngle);
                ball.SetVelocity(newBallVelocity);
            }
        }

        public override void OnStateExit()
        {
            // Undoes the hooks made in OnHitBallAction so no later callback reaches this state.
            Player.Animator.UnregisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.RemoveOnCollisionActionFromBodyPartTracker(TriggerType.RightHandServe, HitBall);
            currentStateOwnerPlayer = null;
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.ServeOverhead;
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            if (buttonType == "HitAction")
            {
                if (throwBallOnAction)
                {
                    OnThrowBallAction();
                }
                else if (hitBallOnAction)
                {
                    OnHitBallAction();
                }
            }

            return null;
        }

        private void SpawnBallInHand()
        {
            ball = Player.GameController.BallsManager.InstantiateBall();
            ball.GetComponent<VolleyBall>().LastPlayer = Player;

            isBallInHand = true;
            UpdateBallInHandPosition();
        }

        private void UpdateBallInHandPosition()
        {
            if (isBallInHand)
            {
                ball.Transform.position = Player.BallInHandTracker.OriginPoint.position;

                // Zeroing velocity on every update keeps the held ball from falling.
                ball.SetVelocity(Vector3.zero);
            }
        }

        private void OnThrowBallAction()
        {
            isBallInHand = false;
            // v = sqrt(2gh): h 1.4 with gravity 9.81 gives about 5.24, enough to rise 1.4 units.
            initialBallVelocity = CalculateVelocityToReachHeight(throwBallMaxHeight);

            PlayerObservers.OnServeBallInitialThrowVelocityCalculated.Rise(initialBallVelocity);
            GameFlowObservers.OnRoundStarted.Rise();

            ball.SetVelocity(initialBallVelocity * Vector2.up);
            Player.Animator.PlayOverheadServeThrowAnimation();

            Singleton<AudioController>.instance.Play("snd_ball_to_heaven_in_serve");

            throwBallOnAction = false;
            hitBallOnAction = true;
        }

        private void OnHitBallAction()
        {
            animationName = Player.Animator.PlayOverheadServeHitAnimation();

            Player.Animator.RegisterOnAnimationCompleted(OnAnimationCompleted);
            hitBallOnAction = false;
            // HitBall is attached only now, so a hand touching the ball before the swing does
            // nothing.
            Player.BodyParts.SetBodyPartTrackerOnCollisionAction(TriggerType.RightHandServe, HitBall);

            PlayerObservers.OnPlayerHitBall.Rise(Player, ball);

            pressTime = Time.realtimeSinceStartup;
        }

        private void HitBall(Collision2D collision)
        {
            if (!ballHitInThisState) { 

                // Swinging while the ball still rises adds power: rising at half the toss speed
                // gives 0.6, and at or past the apex gives 0.
                float heightProgress = HitVelocityProgressBasedOnBallHeight();
                Vector2 hitPos = HitPosition();
                Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f; // hardcoded

                Vector2 ballVelocity = ball.GetVelocity();
                ballVelocity = hitComputer.CalculateHitVelocity(hitPos, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, heightProgress);
                ball.HitBall(ballVelocity);
                Singleton<AudioController>.instance.Play("snd_serve_hit");

                ballHitInThisState = true;
            }
        }

        private void OnAnimationCompleted(string animationName)
        {
            // Only the hit animation's own completion counts, not any other clip's.
            if (this.animationName == animationName)
            {
                stateFinished = true;
            }
        }

        private float CalculateVelocityToReachHeight(float height)
        {
            return Mathf.Sqrt(height * 2 * -Physics2D.gravity.y);
        }

        private Vector2 HitPosition()
        {
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(HitProgress());
        }

        private float HitProgress()
        {
            // Maps hold time into 0.1 to 1: no hold gives 0.1, 0.1 s gives 0.55, and 0.2 s or more
            // gives 1.
            return Mathf.Clamp01(0.1f + ((PressTime / maxHitButtonPressTime) * (1f-0.1f) ));
        }

        private float HitVelocityProgressBasedOnBallHeight()
        {
            float ballHeightVelocity = ball.GetVelocity().y;
            float heightProgress = 0;
            if (ballHeightVelocity > 0)
            {
                heightProgress = ballHeightVelocity / initialBallVelocity * 1.2f;
                heightProgress = Mathf.Clamp01(heightProgress);
            };
            return heightProgress;
        }

        #region OnActionButtonReleased method
        public AvatarState OnActionButtonReleased(string buttonType)
        {
            // Releases count only after the swing press; letting go after the toss alone is
            // ignored.
            if (buttonType == "HitAction" && !throwBallOnAction && !hitBallOnAction)
            {
                releaseTime = Time.realtimeSinceStartup;

                buttonReleased = true;
            }

            return null;
        }
        #endregion

        #region IBallTrajectoryUpdater
        public bool IsBallTrajectoryUpdating()
        {
            return ballHitInThisState && !buttonReleased;
        }
        #endregion

        #region HitPowerIndicator logic

        private void UpdateHitPowerIndicator()
        {
            // An automatic release at the time limit leaves releaseTime at -1, so the indicator
            // keeps updating at full power.
            bool hitPowerIndicatorShouldUpdate = (releaseTime < 0 && !hitBallOnAction && !throwBallOnAction && currentStateOwnerPlayer != null);

            if (hitPowerIndicatorShouldUpdate)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }

        public float ReleaseTime
        {
            get
            {
                // Until a release, the hold is measured up to now.
                if (releaseTime != -1) return releaseTime;

                return Time.realtimeSinceStartup;
            }
        }

        public float PressTime
        {
            get { return ReleaseTime - pressTime; }
        }
        #endregion
    }
}
