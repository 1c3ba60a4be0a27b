/*
 * A component added to a ball that hides the ball's own sprite and shows a child overlay sprite.
 * The overlay's alpha fades from the maximum to a set minimum over the vanishing time. On the next
 * OnPlayerHitBall event it shows the ball's sprite again and removes itself. OnDestroy plays a
 * reappear sound, unregisters the listener and destroys the overlay's SpriteRenderer.
 */
using UnityEngine;

using PlayerAvatar;

namespace SuperPowers
{
    public class VanishingBallController : MonoBehaviour
    {
        private const string VANISHING_BALL_PREFAB = "SuperPowers/VanishingBall";

        private Ball _ball;
        private SpriteRenderer _spriteRenderer;
        private float _stateTime;
        private float _vanishingTime;
        /// <summary>
        /// A default minimum, replaced by the invisibleValue passed to Initialize.
        /// </summary>
        private float _minAlpha = 0.15f;
        private float _maxAlpha = 1f;
        private float _alpha = 1f;

        private SpriteRenderer _vanishingBall;

        /// <summary>
        /// Awake runs inside AddComponent, before Initialize, so the listener and overlay are set
        /// up before the times are.
        /// </summary>
        private void Awake()
        {
            _ball = GetComponent<Ball>();
            _spriteRenderer = GetComponent<SpriteRenderer>();

            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);

            var vanishingBallPrefab = Resources.Load<SpriteRenderer>(VANISHING_BALL_PREFAB);
            if (vanishingBallPrefab != null)
            {
                _vanishingBall = GameObject.Instantiate(vanishingBallPrefab, transform);
                _vanishingBall.transform.localPosition = Vector3.zero;
                _vanishingBall.transform.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// The ball's own sprite is hidden in Start, which runs before this component's first
        /// Update.
        /// </summary>
        private void Start()
        {
            _spriteRenderer.enabled = false;
        }

        public void Initialize(float vanishingTime, float invisibleValue)
        {
            _vanishingTime = vanishingTime;
            _minAlpha = invisibleValue;
        }

        private void Update()
        {
            _stateTime += Time.deltaTime;
            // Lerp clamps its parameter, so once _stateTime passes _vanishingTime the alpha stays at
            // the minimum. For example: a vanishing time of 2 reaches the minimum at 2 s.
            _alpha = Mathf.Lerp(_maxAlpha, _minAlpha, _stateTime / _vanishingTime);
            _vanishingBall.color = _vanishingBall.color.GetWithAlpha(_alpha);
        }

        /// <summary>
        /// Neither the player nor the ball is checked, so any hit on any ball ends the effect.
        /// </summary>
        private void OnPlayerHitBall(PlayerAvatar.Player player, Ball ball)
        {
            _spriteRenderer.enabled = true;
            Destroy(this);
        }

        private void OnDestroy()
        {
            AudioController.instance.Play("snd_super_power_dissapear_ball_show_again");
            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
            Destroy(_vanishingBall);
        }
    }
}
