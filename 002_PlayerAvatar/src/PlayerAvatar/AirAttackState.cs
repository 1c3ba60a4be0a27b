/*
 * Airborne attack state: on entry it spends stamina, starts timing the button hold and listens for
 * ball contact on the air-attack body tracker. Each frame it applies air control and extra fall
 * speed, and it returns a standing state once the player is grounded. On the first usable contact
 * it turns the hold time into a point in the court's attack zone and asks HitComputer for a
 * velocity aimed there. It then strikes the ball once, shows the resulting power and raises hit
 * events. Releasing the button freezes the hold time; until then the hold keeps growing with the
 * real-time clock.
 */
using UnityEngine;

namespace PlayerAvatar
{
    class AirAttackState : AvatarStateImplementation, IActionButtonReleaseState
    {
        private float minHitAngle;
        private float maxHitButtonPressTime = 0.1f;
        private float maxHitAngle = 55f;
        private float minAttackMagnitude = 10f;
        private float maxAttackMagnitude = 15f;
        /// <summary>
        /// Maps scaledHitProgress 0..1 onto an indicator power of 0.15..1; for example, 0.5 gives
        /// 0.15 + 0.425 = 0.575.
        /// </summary>
        private float HitPower { get => 0.15f + scaledHitProgress * 0.85f;}
        private VelocityCalculator velocityCalculator;
        private string animationName;
        private bool computeHit = true;
        private bool attackFinished;
        private float pressTime;
        /// <summary>
        /// -1 means the button is still down, and ReleaseTime then falls back to the current real
        /// time.
        /// </summary>
        private float releaseTime = -1;
        private Ball ball;
        private HitComputer hitComputer;
        string hitType;
        private Player currentStateOwnerPlayer;
        private float scaledHitProgress;

        public AirAttackState(Player player, string hitType) : base(player)
        {
            minHitAngle = Player.PlayerStatistics.airAttackMinAngle.Value;
            velocityCalculator = new VelocityCalculator();
            // The magnitude range 10..15 and the angle range from the stat up to 55 bound what
            // HitComputer may return for this attack.
            hitComputer = new HitComputer(minAttackMagnitude, maxAttackMagnitude, minHitAngle, maxHitAngle);
            this.hitType = hitType;
            this.currentStateOwnerPlayer = player;
        }

        public override void OnStateEnter()
        {
            animationName = Player.Animator.OnAttack();
            Player.Animator.RegisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.SetBodyPartTrackerOnCollisionAction(TriggerType.AirAttack, OnBallHit);
            // Hold time is measured from entering the state on the unscaled real-time clock, so
            // Time.timeScale changes do not alter shot strength.
            pressTime = Time.realtimeSinceStartup;
            Player.ConsumeStamina(StaminaValues.AirAttackStaminaCost);
        }

        private void OnAnimationCompleted(string animationName)
        {
            if (this.animationName == animationName)
            {
            }
        }

        public override void OnStateExit()
        {
            // Both callbacks registered on entry are removed here, so later contacts and animation
            // events no longer reach this state.
            Player.Animator.UnregisterOnAnimationCompleted(OnAnimationCompleted);
            Player.BodyParts.RemoveOnCollisionActionFromBodyPartTracker(TriggerType.AirAttack, OnBallHit);
            currentStateOwnerPlayer = null;
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            base.OnStateUpdate(horizontal);
            if (Player.IsGrounded)
            {
                return new StandingState(Player);
            }
            Move(horizontal);
            // Extra speed is added only once vertical velocity drops below activeFallingVelocity,
            // and it is scaled by deltaTime so it acts like stronger gravity during the fall.
            if (Player.GetVelocity().y < Player.PlayerStatistics.activeFallingVelocity.Value)
            {
                Player.AddVelocity(Vector2.down * Player.PlayerStatistics.fallingVelocity.Value * Time.deltaTime);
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

        public override AvatarStateType StateType()
        {
            return AvatarStateType.AirAttack;
        }

        private void OnBallHit(Collision2D collision)
        {
            // attackFinished limits the state to one hit, and contacts with anything that has no
            // Ball component are ignored.
            if (attackFinished || computeHit == false) return;
            
            ball = collision.gameObject.GetComponent<Ball>();
            if (ball == null) return;
            
            Vector2 hitPosition = HitPosition(ball.Transform.position);
            Vector2 hitTargetPoint = Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f;
            Vector2 hitVelocity = hitComputer.CalculateHitVelocity(hitPosition, hitTargetPoint, -Physics2D.gravity.y, ball.Transform.position, HitDirection, scaledHitProgress);
            // A negativeInfinity result is treated as no hit: the contact is dropped and
            // attackFinished stays false, so a later contact can still strike.
            if (hitVelocity.Equals(Vector2.negativeInfinity)) return;

            ball.HitBall(hitVelocity);
            attackFinished = true;

            // HitPower reads the scaledHitProgress that HitPosition computed earlier in this same
            // call.
            Player.HitPowerIndicator.SetHitPower(HitPower);
            Singleton<AudioController>.instance.Play("snd_serve_hit");
            
            PlayerObservers.OnPlayerHitBall.Rise(Player, ball);
            PlayerObservers.OnPlayerAirAttackBallHit.Rise(Player, ball);
            
            // A hit velocity with positive rotation is also reported as a lobbed air attack.
            if (hitVelocity.GetRotation() > 0)
            {
                PlayerObservers.OnPlayerLobbedAirAttack.Rise(Player, ball);
            }

        }

        /// <summary>
        /// Compares the angle from the ball to the net target with the angle to the end of the
        /// attack zone, each multiplied by HitDirection so one test works for both sides. If the
        /// zone end lies further round, the ray from the ball toward the net target is cut with the
        /// horizontal line through the zone start. How far past the start it lands becomes the
        /// minimum progress; otherwise the minimum is 0.4. Hold progress fills the remainder, so
        /// offset 0.4 and hold 0.5 give 0.4 + 0.5 × 0.6 = 0.7.
        /// </summary>
        private Vector2 HitPosition(Vector2 ballPosition)
        {
            var attackZoneBegin = (Vector3) Player.Court.BeginningOfAttackZone(Player.CourtSide);
            float rotationVectorToHitPointStart = (Player.Court.NetCenter.ToVector2() + Vector2.up * 0.5f - ballPosition).GetRotation();
            float rotationVectorToHitPointEnd = (Player.Court.EndOfAttackZone(Player.CourtSide) - ballPosition).GetRotation();
            // This is reset first because the field is read afterwards by HitPower.
            scaledHitProgress = 0;
            float hitStartProgressOffset = 0;
            if (rotationVectorToHitPointEnd * HitDirection > rotationVectorToHitPointStart * HitDirection)
            {
                float attackZoneBeginPositionX = attackZoneBegin.x;
                float attackZoneEndPositionX = Player.Court.EndOfAttackZone(Player.CourtSide).x;
                Vector3 ballTrajectoryHitPoint = LineLineIntersection(ballPosition, Quaternion.Euler(0, 0, rotationVectorToHitPointStart) * Vector3.right, attackZoneBegin, Vector3.right);
                if (ballTrajectoryHitPoint.x * HitDirection > attackZoneBeginPositionX * HitDirection)
                {
                    // This is the fraction of the zone width already passed; for example, zone
                    // start x 2, end x 6 and intersection x 3 give 0.25.
                    hitStartProgressOffset = (ballTrajectoryHitPoint.x - attackZoneBeginPositionX) / (attackZoneEndPositionX - attackZoneBeginPositionX);
                }
            }
            else
            {
                hitStartProgressOffset = 0.4f;
            }
            scaledHitProgress = hitStartProgressOffset + HitProgress() * (1 - hitStartProgressOffset);
            return Player.Court.AttackZone(Player.CourtSide).InZonePosition(scaledHitProgress);
        }

        /// <summary>
        /// Hold time over 0.1 s is clamped to 0..1, and then the first fifth is dead. For example,
        /// 0.02 s or less gives 0, 0.06 s gives (0.6 − 0.2) / 0.8 = 0.5, and 0.1 s or more gives 1.
        /// </summary>
        private float HitProgress()
        {
            float clampedPressTime = Mathf.Clamp01(PressTime / maxHitButtonPressTime);
            return Mathf.Clamp01((clampedPressTime-0.2f) / 0.8f);
        }

        /// <summary>
        /// This only records the moment and keeps the state running, and PressTime stays fixed from
        /// here on.
        /// </summary>
        public AvatarState OnActionButtonReleased(string buttonType)
        {
            releaseTime = Time.realtimeSinceStartup;
            return null;
        }

        private float ReleaseTime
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

        private float PressTime
        {
            get
            {
                return ReleaseTime - pressTime;
            }
        }

        /// <summary>
        /// Gives +1 on the left side and −1 otherwise; multiplying x positions and angles by it
        /// lets one comparison serve either side.
        /// </summary>
        private float HitDirection { get => Player.CourtSide == CourtSide.Left ? 1 : -1; }
        
        /// <summary>
        /// Finds where two lines, each given by a point and a direction, cross, using cross
        /// products. For point (0,5) with direction (1,−1) and point (0,0) with direction (1,0), s
        /// is 5 and the result is (5,0). When the lines are not coplanar or are nearly parallel,
        /// Vector3.zero is returned.
        /// </summary>
        public Vector3 LineLineIntersection(Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
        {
            Vector3 lineVec3 = linePoint2 - linePoint1;
            Vector3 crossLineVec1LineVec2 = Vector3.Cross(lineVec1, lineVec2);
            Vector3 crossLineVec3LineVec2 = Vector3.Cross(lineVec3, lineVec2);
            Vector3 intersection = Vector3.zero;
            if (Mathf.Abs(Vector3.Dot(lineVec3, crossLineVec1LineVec2)) < 0.0001f && crossLineVec1LineVec2.sqrMagnitude > 0.0001f)
            {
                float s = Vector3.Dot(crossLineVec3LineVec2, crossLineVec1LineVec2) / crossLineVec1LineVec2.sqrMagnitude;
                intersection = linePoint1 + (lineVec1 * s);
            }
            else
            {
                intersection = Vector3.zero;
            }
            return intersection;
        }

        /// <summary>
        /// Updates the indicator only while no hit has landed, the button is still down and the
        /// state still has its owner.
        /// </summary>
        private void UpdateHitPowerIndicator()
        {
            if (!attackFinished && releaseTime < 0 && currentStateOwnerPlayer != null)
            {
                Player.HitPowerIndicator.SetHitPower(HitPower);
            }
        }
    }
}
