/*
 * Runs a jump serve in three phases, each moved forward by a HitAction press. On entry a new ball
 * is spawned and pinned to the hand tracker. The first press throws it straight up fast enough to
 * reach throwBallMaxHeight and starts the round. The second press makes the player jump with extra
 * downforce and starts timing the press. While the ball is within reach, the state hits it with a
 * strength based on how fast the ball is still rising. After the hit, the ball is re-steered while
 * the button is held and the player gets air control. The state returns StandingState once the
 * player is grounded and the button has been released.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class JumpServeState : AvatarStateImplementation, IActionButtonState, IActionButtonReleaseState, IBallTrajectoryUpdater
    {
        /// <summary>
        /// Set when the ball is thrown. HitProgressBasedOnBallVelocity later divides by it.
        /// </summary>
        private float initialBallVelocity; // in case of serve: thrown ball velocity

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
        public float PressTime { get => ReleaseTime - pressTime; }
        public float HitDirection { get => Player.CourtSide == CourtSide.Left ? 1 : -1; }
        /// <summary>
        /// Uses pressTime, which stays -1 until the jump press. UpdateHitPowerIndicator only reads
        /// it after that press.
        /// </summary>
        private float HitPower { get => Mathf.Clamp((Time.realtimeSinceStartup - pressTime) / maxHitButtonPressTime, 0f, 1f); }

        private float maxHitMagnitude = 17f;
        private float throwBallMaxHeight = 3.4f;
        private float playerJumpVelocity = 13f;
        /// <summary>
        /// Extra gravity added each frame during the jump, on top of whatever the physics step
        /// already applies.
        /// </summary>
        private float gravityModifier = 2f;
        /// <summary>
        /// throwBallOnAction, jumpToHitBallOnAction and checkConditionsToHitBall mark the throw,
        /// jump and reach-check phases in that order. At most one of them is true at a time.
        /// </summary>
        private bool throwBallOnAction = true;
        private bool isBallInHand = false;
        private bool applyDownforce = false;
        private float ballDistanceFromPlayerThreshold = 2.4f;
        private bool jumpToHitBallOnAction = false;
        private bool checkConditionsToHitBall = false;
        private float maxHitAngle = 60f;
        private float minHitAngle;

        private float maxHitButtonPressTime = 0.15f;
        private float pressTime = -1f;

        private bool ballHitInThisState = false;

        private float releaseTime = -1f;
        private bool buttonReleased = false;

        private Ball ball;
        private HitComputer hitComputer;
        private Player currentStateOwnerPlayer;
        private VelocityCalculator velocityCalculator;

        public JumpServeState(Player player) : base(player)
        {
            // The lower angle bound comes from player statistics, and the minimum magnitude passed
            // to HitComputer is 0.
            minHitAngle = Player.PlayerStatistics.jumpServeMinAngle.Value;
            hitComputer = new HitComputer(0, maxHitMagnitude, minHitAngle, maxHitAngle);
            currentStateOwnerPlayer = player;
            velocityCalculator = new VelocityCalculator();
        }

        public override void OnStateEnter()
        {
            Player.Animator.PlayServeIdleAnimation();
            SpawnBallInHand(); // in case we are serving.
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            // Runs before the base update, so the indicator reflects the press time at the start
            // of the frame.
            UpdateHitPowerIndicator();

            base.OnStateUpdate(horizontal);

            // Horizontal control is only given after the ball has been hit.
            if (ballHitInThisState)
            {
                Move(horizontal);
            }

            // Keeps the held ball on the hand every frame until the throw.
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

            bool fellOnTheGround = Player.IsGrounded;

            // Both conditions reduce to grounded and released. Releases only count after the jump
            // press, so the state cannot end while the player waits on the ground to throw or
            // jump.
            bool groundedAndReleased = Player.IsGrounded && buttonReleased;

            if (fellOnTheGround && groundedAndReleased)
            {
                return new StandingState(Player);
            }
            else
            {
                return null;
            }
        }

        private void Move(float horizontal)
        {
            Vector2 currentVelocity = Player.GetVelocity();

            if (Mathf.Abs(horizontal) > 0)
            {
                // With input, the velocity accelerates toward the jumpVelocity statistic. Without
                // input, it slows by the jumpDecceleration statistic.
                currentVelocity = velocityCalculator.Accelerate(currentVelocity, Player.PlayerStatistics.jumpVelocity.Value, Time.deltaTime, horizontal);
            }
            else 
            {
                currentVelocity = velocityCalculator.Deccelerate(currentVelocity, Player.PlayerStatistics.jumpDecceleration.Value, Time.deltaTime);
            }

            Player.SetVelocity(currentVelocity);
        }

        public override void OnStateExit()
        {
            currentStateOwnerPlayer = null;
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            // Only "HitAction" advances the serve. A press during the reach check or after the hit
            // does nothing.
            if (buttonType == "HitAction")
            {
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
            ball = Player.GameController.BallsManager.InstantiateBall();
            // Marks the serving player as the ball's last player before anything touches it.
            ball.GetComponent<VolleyBall>().LastPlayer = Player;
            isBallInHand = true;
            UpdateBallInHandPosition();
        }

        private void UpdateBallInHandPosition()
        {
            if (isBallInHand)
            {
                ball.Transform.position = Player.BallInHandTracker.OriginPoint.position;
                // The velocity is zeroed so the held ball does not fall between updates.
                ball.SetVelocity(Vector3.zero);
            }
        }

        private void OnThrowBallAction()
        {
            isBallInHand = false;
            // v = √(2gh). For example, with gravity.y = -9.81, √(3.4 × 2 × 9.81) ≈ 8.17.
            initialBallVelocity = CalculateVelocityToReachHeight(throwBallMaxHeight);
            PlayerObservers.OnServeBallInitialThrowVelocityCalculated.Rise(initialBallVelocity);
            // The round starts at the throw, not when the state is entered.
            GameFlowObservers.OnRoundStarted.Rise();
            ball.SetVelocity(initialBallVelocity * Vector2.up);

            Player.Animator.PlayJumpServeThrowAnimation();
            Singleton<AudioController>.instance.Play("snd_ball_to_heaven_in_serve", null);
            throwBallOnAction = false;
            jumpToHitBallOnAction = true;
        }

        private void OnJumpToHitBallAction()
        {
            Player.AddVelocity(Vector2.up * playerJumpVelocity);
            Player.Animator.PlayJumpServePlayerJumpAnimation();
            applyDownforce = true;
            jumpToHitBallOnAction = false;
            checkConditionsToHitBall = true;
            // Hit timing starts with the jump press, not the throw.
            pressTime = Time.realtimeSinceStartup;
        }

        private void CheckConditionsToHitBall()
        {
            // Compares the ball's position with the owning player's transform each frame until it
            // is within 2.4 units. Then it hits once and stops checking.
            if (Vector2.Distance(ball.Transform.position, currentStateOwnerPlayer.transform.position) < ballDistanceFromPlayerThreshold)
            {
                HitBall();
                Player.Animator.PlayJumpServeHitAnimation();
                checkConditionsToHitBall = false;
            }
        }

        private void HitBall()
        {
            // The strength comes from the ball's rise speed, while the aim position comes from the
            // press time through HitPosition.
            float normalizedHitProgress = HitProgressBasedOnBallVelocity();
            Vector2 hitPosition = HitPosition();
            Vector2 netCenter = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
            Vector3 hitVelocity = ball.GetVelocity();

            hitVelocity = hitComputer.CalculateHitVelocity(hitPosition, netCenter, -Physics2D.gravity.y, ball.Transform.position, HitDirection, normalizedHitProgress);
            ball.HitBall(hitVelocity);
            
            Singleton<AudioController>.instance.Play("snd_serve_hit", null);

            ballHitInThisState = true;

            PlayerObservers.OnPlayerHitBall.Rise(Player, ball);
        }

        private void UpdateBallVelocityAfterHit()
        {
            // ThrownBallOnHit
            if (ballHitInThisState && !buttonReleased)
            {
                Vector2 hitPosition = HitPosition();
                Vector2 ballVelocity = ball.GetVelocity().ToVector2();
                Vector2 netCenter = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;

                float ballAngle = Vector2Extension.GetRotation(ballVelocity);
                // Steering only happens while the rotation of the ball's velocity is positive.
                // Otherwise the ball keeps its current flight.
                if (ballAngle > 0)
                {
                    // The progress passed here is 0, unlike the hit itself, which uses the
                    // ball-speed progress.
                    Vector2 velocity = hitComputer.CalculateBallVelocityAfterHit(hitPosition, netCenter, -Physics2D.gravity.y, ball.Transform.position, HitDirection, 0f, ballAngle);
                    ball.SetVelocity(velocity);
                }
            }
        }

        private Vector2 HitPosition()
        {
            float normalizedHitProgress = HitProgress();
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(normalizedHitProgress);
        }

        private float HitProgress()
        {
            // Starts at 0.1 and reaches 1 at 0.15 s. For example, 0.075 s gives 0.1 + 0.5 × 0.9 =
            // 0.55.
            return Mathf.Clamp01(0.1f + (PressTime / maxHitButtonPressTime) * 0.9f);
        }

        private float HitProgressBasedOnBallVelocity()
        {
            // A ball at its apex or falling gives 0. A rising ball gives the share of its throw
            // speed times 1.2. For example, 4 / 8.17 × 1.2 ≈ 0.59, and anything above about 83% of
            // the throw speed clamps to 1.
            float currentVelocity = ball.GetVelocity().y;
            float result = 0f;
            if (currentVelocity > 0)
            {
                result = currentVelocity / initialBallVelocity;
                result = Mathf.Clamp01(result * 1.2f);
            }
            return result;
        }

        private void ApplyModifiedDownForceOnPlayer()
        {
            // Adds twice gravity's per-frame change in velocity, so the jump falls faster.
            Player.AddVelocity(Physics2D.gravity * gravityModifier * Time.deltaTime);
        }

        private float CalculateVelocityToReachHeight(float height)
        {
            return Mathf.Sqrt(height * 2 * -Physics2D.gravity.y);
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.JumpServe;
        }

        public AvatarState OnActionButtonReleased(string buttonType)
        {
            // Releases before the jump press are ignored, so letting go after the throw does not
            // end the serve.
            if (buttonType == "HitAction" && !throwBallOnAction && !jumpToHitBallOnAction)
            {
                releaseTime = Time.realtimeSinceStartup;
                buttonReleased = true;
            }
            return null;
        }

        public bool IsBallTrajectoryUpdating()
        {
            return ballHitInThisState && !buttonReleased;
        }

        private void UpdateHitPowerIndicator()
        {
            // The indicator shows only during the timed phase after the jump press, until the
            // button is released or the state exits.
            if (releaseTime < 0 && !jumpToHitBallOnAction && !throwBallOnAction && currentStateOwnerPlayer != null)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }
    }
}
