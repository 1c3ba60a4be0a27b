/*
 * Records which player last hit this ball and reports when it touches a Floor, raising
 * OnBallHitFloor and then OnRoundStopped. When destroyed after a floor hit, it leaves behind a
 * debris ball that fades over 0.5 s, launched with the landing velocity turned so it does not move
 * upward.
 */
using PlayerAvatar;
using UnityEngine;

[RequireComponent(typeof(Ball))]
public class VolleyBall : MonoBehaviour
{
    private Ball _ball;
    private Vector2 onHitVelocity = Vector2.zero;

    private Player _player;
    public Player LastPlayer { get { return _player; } set { _player = value; } }

    bool hitFloor = false;

    [SerializeField]
    private DestroyedVolleyBall destroyedBallPrefab;

    void Awake()
    {
        _ball = GetComponent<Ball>();
        // Unregistered in OnDestroy, so the static subject drops this ball with it.
        PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);
    }

    /// <summary>
    /// Every VolleyBall receives every hit event, so only hits on this ball update LastPlayer.
    /// </summary>
    private void OnPlayerHitBall(Player player, Ball ball)
    {
        if (ball == _ball)
        {
            _player = player;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<Floor>())
        {
            hitFloor = true;
            // Captured before the event is raised, because GameController's handler clears the
            // balls and this velocity is needed in OnDestroy.
            onHitVelocity = _ball.GetVelocity();

            GameFlowObservers.OnBallHitFloor.Rise(_ball, other.gameObject.GetComponent<Floor>(), other.contacts[0].point);
            GameFlowObservers.OnRoundStopped.Rise();
        }
    }

    void OnDestroy()
    {
        PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
        if (!hitFloor)
        {
            return;
        }

        if (destroyedBallPrefab == null)
        {
            return;
        }

        DestroyedVolleyBall destroyedVolleyBall = Instantiate(destroyedBallPrefab, _ball.Transform.position, _ball.Transform.rotation);
        destroyedVolleyBall.SetDuration(0.5f);

        // Negates the whole vector, not just y: (2, 3) becomes (-2, -3), while (2, -3) is kept as
        // is.
        if (onHitVelocity.y > 0f)
        {
            onHitVelocity *= -1f;
        }

        destroyedVolleyBall.SetVelocity(onHitVelocity);
    }
}
