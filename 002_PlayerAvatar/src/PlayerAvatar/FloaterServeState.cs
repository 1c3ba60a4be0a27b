/*
 * Two-press floater serve: entering spawns a ball pinned to the player's hand, the first HitAction
 * press throws it straight up, and the second press makes the player jump and starts timing the
 * hold. Each frame the state checks the ball's distance and strikes once it is close enough,
 * aiming at an attack-zone point chosen from the hold time. While the button stays down after the
 * strike, the ball's velocity is recalculated every frame, so holding longer moves the target;
 * releasing ends that steering. The state hands over to standing once the player is grounded and
 * the button has been released.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class FloaterServeState : AvatarStateImplementation, IActionButtonState, IActionButtonReleaseState, IBallTrajectoryUpdater
    {
        /// <summary>
        /// Launch speed of the throw, kept so the ball's rising speed at the strike can be scaled
        /// against it.
        /// </summary>
        private float initialBallVelocity;
        private bool isBallInHand;
        private bool applyDownforce;
        private bool jumpToHitBallOnAction;
        private bool checkConditionsToHitBall;
        private float minHitAngle; 
        private bool ballHitInThisState;
        /// <summary>
        /// This is set only by a release after the jump; it stops trajectory steering and allows
        /// the exit to standing.
        /// </summary>
        private bool buttonReleased;
        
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

        public float HitDirection { get => Player.CourtSide == CourtSide.Left ? 1 : -1; }

        /// <summary>
        /// Indicator power is seconds since the jump press divided by 0.15, clamped; for example,
        /// 0.06 s gives 0.4.
        /// </summary>
        private float HitPower {get => Mathf.Clamp((Time.realtimeSinceStartup-pressTime)/maxHitButtonPressTime, 0.0f, 1.0f);}
        private float maxHitMagnitude = 15f;
        private float throwBallMaxHeight = 2.5f;
        private float playerJumpVelocity = 10.5f;
        /// <summary>
        /// Multiple of gravity added to the player after the jump press, on top of the normal
        /// physics step.
        /// </summary>
        private float gravityModifier = 2f;
        /// <summary>
        /// Together with jumpToHitBallOnAction, this tracks the serve phase: throw pending, then
        /// jump pending, then neither.
        /// </summary>
        private bool throwBallOnAction = true;
        private float ballDistanceFromPlayerThreshold = 2.4f;
        private float maxHitAngle = 60f;
        private float maxHitButtonPressTime = 0.15f;
        /// <summary>
        /// Stays -1 until the jump press sets it.
        /// </summary>
        private float pressTime = -1;
        private float releaseTime = -1;
        private Ball ball;
        private HitComputer hitComputer;
        private Player currentStateOwnerPlayer;
        VelocityCalculator velocityCalculator;

        public FloaterServeState(Player player) : base(player)
        {
            minHitAngle = Player.PlayerStatistics.floaterServeMinAngle.Value;
            hitComputer = new HitComputer(0, maxHitMagnitude, minHitAngle, maxHitAngle);
            currentStateOwnerPlayer = player;
            velocityCalculator = new VelocityCalculator();
        }

        public override void OnStateEnter()
        {
            Player.Animator.PlayServeIdleAnimation();
            SpawnBallInHand();
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {

            UpdateHitPowerIndicator();
            base.OnStateUpdate(horizontal);

            // Air control is enabled only after the ball has been struck.
            if (ballHitInThisState)
            {
                Move(horizontal);
            }

            // UpdateBallInHandPosition acts only before the throw and UpdateBallVelocityAfterHit
            // only after the strike, so at most one of them changes the ball in a frame.
            UpdateBallInHandPosition();
            UpdateBallVelocityAfterHit();
            if (applyDownforce)
            {
                ApplyModifiedDownForceOnPlayer();
            }
            
            if (checkConditionsToHitBall)
            {
                CheckConditionsToHitBall();
            }
            
            // Both conditions are needed, because the player is also grounded before the throw,
            // when buttonReleased is still false.
            if(Player.IsGrounded && buttonReleased)
            {
                return new StandingState(Player);
            }
            return null;
        }

        private void Move(float horizontal)
        {
            Vector2 velocity = Player.GetVelocity();

            if (Mathf.Abs(horizontal) > 0)
            {
                velocity = velocityCalculator.Accelerate(velocity, Player.PlayerStatistics.jumpVelocity.Value, Time.deltaTime, horizontal);
            }
            else
            {
                velocity = velocityCalculator.Deccelerate(velocity, Player.PlayerStatistics.jumpDecceleration.Value, Time.deltaTime);
            }
            Player.SetVelocity(velocity);
        }

        /// <summary>
        /// Clearing the owner stops the power indicator updates; this state registers no collision
        /// callbacks to remove.
        /// </summary>
        public override void OnStateExit()
        {
            currentStateOwnerPlayer = null;
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            if (buttonType == "HitAction")
            {
                // The same button drives both phases: each handler flips the flags so the next
                // press moves to the next phase, and later presses do nothing.
                if (throwBallOnAction)
                {
                    OnThrowBallAction();
                }
                else if (jumpToHitBallOnAction)
                {
                    OnJumpToHitBallAction();
                }      
            }
            return null;
        }

        private void SpawnBallInHand()
        {
            // The serving player is recorded as the ball's LastPlayer from the moment it spawns.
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
                // Zeroing velocity every frame keeps physics from carrying the held ball away from
                // the hand point.
                ball.SetVelocity(Vector3.zero);
            }
        }

        private void OnThrowBallAction()
        {
            isBallInHand = false;
            // v = √(2 × g × h) reaches height h; with h 2.5 and gravity −9.81, √49.05 ≈ 7.0.
            initialBallVelocity = CalculateVelocityToReachHeight(throwBallMaxHeight);
            PlayerObservers.OnServeBallInitialThrowVelocityCalculated.Rise(initialBallVelocity);
            // The round starts at the throw, not at state entry.
            GameFlowObservers.OnRoundStarted.Rise();
            ball.SetVelocity(initialBallVelocity * Vector2.up);
            Player.Animator.PlayJumpServeThrowAnimation();
            Singleton<AudioController>.instance.Play("snd_ball_to_heaven_in_serve");
            throwBallOnAction = false;
            jumpToHitBallOnAction = true;
        }

        private void OnJumpToHitBallAction()
        {
            // This adds to the current velocity rather than replacing it.
            Player.AddVelocity(Vector2.up * playerJumpVelocity);
            Player.Animator.PlayJumpServePlayerJumpAnimation();
            applyDownforce = true;
            jumpToHitBallOnAction = false;
            checkConditionsToHitBall = true;
            // The hold that sets shot depth is timed from the jump press, not from the throw.
            pressTime = Time.realtimeSinceStartup;
        }

        private void CheckConditionsToHitBall()
        {
            // The strike happens on the first frame the ball is within 2.4 units of the player,
            // whatever its height, and only once because the caller's flag is then cleared.
            if (Vector2.Distance(ball.Transform.position, currentStateOwnerPlayer.transform.position) < ballDistanceFromPlayerThreshold)
            {
                HitBall();
                Player.Animator.PlayJumpServeHitAnimation();
                checkConditionsToHitBall = false;
            }
        }

        private void HitBall()
        {
            // The rising speed at the strike, as a share of the throw speed, is passed to
            // HitComputer as the extra progress argument.
            float hitProgress = HitProgressBasedOnBallVelocity();
            Vector2 hitPosition = HitPosition();
            Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
            Vector2 hitVelocity = ball.GetVelocity();
            
            // The ball velocity read just above is replaced by the computed hit.
            hitVelocity = hitComputer.CalculateHitVelocity(hitPosition, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, hitProgress);

            ball.HitBall(hitVelocity);
            Singleton<AudioController>.instance.Play("snd_serve_hit");
            ballHitInThisState = true;
            
            PlayerObservers.OnPlayerHitBall.Rise(Player, ball);
        }

        private void UpdateBallVelocityAfterHit()
        {
            if (ballHitInThisState && buttonReleased==false)
            {
                Vector2 hitPosition = HitPosition();
                Vector2 ballVelocity = ball.GetVelocity().ToVector2();
                Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
                float ballVelocityRotation = ballVelocity.GetRotation();
                
                // The ball is steered only while its velocity rotation is positive; otherwise its
                // current velocity is left alone.
                if(ballVelocityRotation > 0)
                {
                    // Progress 0 is passed here, unlike at the strike, which used the ball-speed
                    // progress.
                    Vector2 newHitVelocity = hitComputer.CalculateBallVelocityAfterHit(hitPosition, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, 0f, ballVelocityRotation);
                    ball.SetVelocity(newHitVelocity);
                }                
            }
        }

        private Vector2 HitPosition()
        {
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(HitProgress());
        }

        /// <summary>
        /// Starts at 0.1 at the jump press and reaches 1 after 0.15 s. By operator precedence it is
        /// (PressTime / 0.15) × 0.9 + 0.1, so 0.075 s gives 0.1 + 0.5 × 0.9 = 0.55.
        /// </summary>
        private float HitProgress()
        {
            return Mathf.Clamp01(0.1f + PressTime / maxHitButtonPressTime*0.9f);
        }

        /// <summary>
        /// Non-zero only while the ball still rises: 1.2 times vertical speed over throw speed,
        /// clamped. With throw speed 7.0 and current 3.5 the result is 0.6, and from about 5.83
        /// upward it saturates at 1.
        /// </summary>
        private float HitProgressBasedOnBallVelocity()
        {
            float ballVelocityUp = ball.GetVelocity().y;
            float hitProgress = 0;
            if(ballVelocityUp > 0)
            {
                hitProgress = ballVelocityUp / initialBallVelocity * 1.2f;
                hitProgress = Mathf.Clamp01(hitProgress);
            }
            return hitProgress;
        }

        private void ApplyModifiedDownForceOnPlayer()
        {
            // Physics2D.gravity points down in y, so each frame the player gains an extra 2 ×
            // gravity × deltaTime of downward speed.
            Player.AddVelocity(Physics2D.gravity*gravityModifier*Time.deltaTime);
        }

        private float CalculateVelocityToReachHeight(float height)
        {
            return Mathf.Sqrt(height * 2 * -Physics2D.gravity.y);
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.FloaterServe;
        }

        public AvatarState OnActionButtonReleased(string buttonType)
        {
            // Releases before the jump press are ignored because a phase flag is still set; the
            // first qualifying release freezes PressTime.
            if (buttonType == "HitAction" && !throwBallOnAction && !jumpToHitBallOnAction)
            {
                releaseTime = Time.realtimeSinceStartup;
                buttonReleased = true;
            }
            return null;
        }
        
        /// <summary>
        /// True from the strike until the release, while this state rewrites the ball's velocity
        /// every frame.
        /// </summary>
        public bool IsBallTrajectoryUpdating()
        {
            return ballHitInThisState && buttonReleased == false;
        }
        
        private void UpdateHitPowerIndicator()
        {
            // The indicator shows only after the jump press, before release, and while the state
            // still has its owner.
            if (releaseTime < 0 && !jumpToHitBallOnAction && !throwBallOnAction && currentStateOwnerPlayer != null)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }
    }
}
