/*
 * Brings a tutorial ball to rest at a target point. Once the ball is within slowdownDistance of
 * the target on x, each frame scales its saved velocity and spin down by the remaining x distance,
 * and places it on the line from where slowing began to the target, with the ball's gravity set to
 * zero. The component removes itself in three cases: when the ball settles (snapping it toward the
 * target if it is off by more than the thresholds), when SetPoint gave no target before Start, or
 * when a player air attack hits this ball, which also restores gravity.
 */
using UnityEngine;

public class TutorialAttackBallStoper : MonoBehaviour
{
    private Transform targetTransform;

    private Transform ballTransform;

    private Ball targetBall;

    private bool slowingDown = false;

    /// <summary>
    /// Horizontal distance from the target at which slowing starts. It also divides the remaining x
    /// distance to give the speed factor.
    /// </summary>
    private float slowdownDistance = 2.5f;

    /// <summary>
    /// Velocity captured when slowing starts. Each frame, gravity scaled by the speed factor is
    /// added to its y, and the whole vector times the factor becomes the ball's velocity.
    /// </summary>
    private Vector3 unclampedVelocity = Vector3.zero;

    private Vector3 initialBallPosition = Vector3.zero;

    /// <summary>
    /// Offsets from the target beyond which CorrectBall snaps that axis onto the target; smaller
    /// offsets are kept.
    /// </summary>
    private float yDistanceThreshold = 0.25f;

    private float xDistanceThreshold = 1.0f;

    private float initialRotationSpeed;

    private void Awake()
    {
        ballTransform = transform;
        targetBall = GetComponent<Ball>();
    }

    private void Start()
    {
        // SetPoint must be called before Start. Without a target, the component removes itself and
        // never registers.
        if(targetTransform == null)
        {
            Destroy(this);
            return;
        }

        PlayerAvatar.PlayerObservers.OnPlayerAirAttackBallHit.Register(OnPlayerAirAttackHitBall);
    }

    private void OnPlayerAirAttackHitBall(PlayerAvatar.Player player, Ball ball)
    {
        if(ball != targetBall)
        {
            return;
        }

        // Unregistering before Destroy stops the observer from calling back into a destroyed
        // component.
        PlayerAvatar.PlayerObservers.OnPlayerAirAttackBallHit.Unregister(OnPlayerAirAttackHitBall);

        targetBall.SetGravitationModifier(1.0f);

        Destroy(this);

    }

    public void SetPoint(Transform targetTransform)
    {
        this.targetTransform = targetTransform;
    }

    private void Update()
    {
        if(!slowingDown)
        {
            // Runs once. The velocity, spin and position captured here are the base that all later
            // frames scale from.
            if(Mathf.Abs(targetTransform.position.x - ballTransform.position.x) < slowdownDistance)
            {
                unclampedVelocity = targetBall.GetVelocity();
                initialRotationSpeed = targetBall.rotationSpeed;

                initialBallPosition = ballTransform.position;

                slowingDown = true;

            }
        }
        
        if(slowingDown)
        {
            // Set on every slowing frame, so gravity stays at zero while this component drives the
            // ball.
            targetBall.SetGravitationModifier(0);

            float distanceXToPoint = Mathf.Abs(targetTransform.position.x - ballTransform.position.x);

            // Speed factor: remaining x distance over slowdownDistance. For example, 1.25 units
            // away gives 0.5, which halves the saved velocity and spin.
            float ballSpeedProgress = (Mathf.Max(0, Mathf.Abs(distanceXToPoint))) / slowdownDistance;

            
            var vel = targetBall.GetVelocity();
            vel.x *= ballSpeedProgress;

            vel.y = vel.y + (Time.deltaTime * Physics2D.gravity.y * ballSpeedProgress);
            // Gravity accumulates into the saved velocity, weakened by the same factor, so
            // vertical motion fades as the ball nears the target.
            unclampedVelocity.y = unclampedVelocity.y + (Time.deltaTime * Physics2D.gravity.y * ballSpeedProgress);

            vel = unclampedVelocity * ballSpeedProgress;

            targetBall.SetVelocity(vel);
            targetBall.rotationSpeed = initialRotationSpeed * ballSpeedProgress;

            // Position is set directly, overriding physics. A factor of 1 keeps the start
            // position, 0 reaches the target, and 0.5 puts the ball halfway.
            ballTransform.position = Vector3.Lerp(initialBallPosition, targetTransform.position, 1.0f-ballSpeedProgress);


            // Ends when the ball is falling below the target height, or when the factor drops
            // under 0.05, which means within 0.125 units on x.
            if(((vel.y < 0) && (ballTransform.position.y < targetTransform.position.y)) || (ballSpeedProgress < 0.05f))
            {
                CorrectBall();
            }

        }

    }

    /// <summary>
    /// Applies easeOutCubic to each axis separately with the same progress.
    /// </summary>
    Vector3 EaseVector(Vector3 start, Vector3 end, float progress)
    {
        Vector3 ret = Vector3.zero;

        ret.x = easeOutCubic(start.x, end.x, progress);
        ret.y = easeOutCubic(start.y, end.y, progress);
        ret.z = easeOutCubic(start.z, end.z, progress);

        return ret;
    }

    /// <summary>
    /// Cubic ease-out from start to end for a value of 0..1. Example: 0.5 becomes -0.5, cubed
    /// -0.125, plus 1 gives 0.875 of the way from start to end.
    /// </summary>
    float easeOutCubic(float start, float end, float value)
    {
        value--;
        end -= start;
        return end * (value * value * value + 1) + start;
    }

    /// <summary>
    /// Zeroes velocity and spin, then snaps each axis to the target only if it is off by more than
    /// that axis's threshold. For example, 0.1 off on y and 1.5 off on x moves only x. The
    /// component then removes itself.
    /// </summary>
    void CorrectBall()
    {
        targetBall.SetVelocity(Vector3.zero);
        targetBall.rotationSpeed = 0;

        float distanceXToPoint = Mathf.Abs(targetTransform.position.x - ballTransform.position.x);
        float distanceYToPoint = Mathf.Abs(targetTransform.position.y - ballTransform.position.y);
        Vector3 correctPosition = ballTransform.position;

        if(distanceYToPoint > yDistanceThreshold)
        {
            correctPosition.y = targetTransform.position.y;
        }
        if(distanceXToPoint > xDistanceThreshold)
        {
            correctPosition.x = targetTransform.position.x;
        }
        ballTransform.position = correctPosition;
        Destroy(this);
    }

}
