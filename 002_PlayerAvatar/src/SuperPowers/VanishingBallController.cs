using UnityEngine;

using PlayerAvatar;

namespace SuperPowers
{
    /// <summary>
    /// Fades this ball's overlay sprite from full alpha to the configured minimum. On the next
    /// player hit, it shows the normal sprite again and removes itself.
    /// </summary>
    public class VanishingBallController : MonoBehaviour
    {
        private const string VANISHING_BALL_PREFAB = "SuperPowers/VanishingBall";

        private Ball _ball;
        private SpriteRenderer _spriteRenderer;
        private float _stateTime;
        private float _speed;
        private float _minAlpha = 0.15f;
        private float _maxAlpha = 1f;
        private float _progress = 1f;

        private SpriteRenderer _vanishingBall;

        private void Awake()
        {
            _ball = GetComponent<Ball>();
            _spriteRenderer = GetComponent<SpriteRenderer>();

            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);

            // If the prefab is missing, _vanishingBall stays null, and Update would fail when it
            // sets the alpha.
            var vanishBall = Resources.Load<SpriteRenderer>(VANISHING_BALL_PREFAB);
            if (vanishBall != null)
            {
                _vanishingBall = GameObject.Instantiate(vanishBall, transform);
                _vanishingBall.transform.localPosition = Vector3.zero;
                _vanishingBall.transform.localRotation = Quaternion.identity;
            }
        }

        private void Start()
        {
            // The base sprite is hidden only in Start, so the overlay alone shows the fade.
            _spriteRenderer.enabled = false;
        }

        public void Initialize(float speed, float invisibleValue)
        {
            _speed = speed;
            _minAlpha = invisibleValue;
        }

        private void Update()
        {
            _stateTime += Time.deltaTime;
            // Lerp clamps its parameter, so once _stateTime passes _speed the alpha stays at the
            // minimum. For example: speed 2 reaches the minimum at 2 s.
            _progress = Mathf.Lerp(_maxAlpha, _minAlpha, _stateTime / _speed);
            _vanishingBall.color = _vanishingBall.color.GetWithAlpha(_progress);
        }

        private void OnPlayerHitBall(PlayerAvatar.Player player, Ball ball)
        {
            // Any player's hit on any ball ends the effect, because the ball is not compared here.
            _spriteRenderer.enabled = true;
            Destroy(this);
        }

        private void OnDestroy()
        {
            // This sound plays whenever the component is destroyed, including when the ball itself
            // is destroyed.
            AudioController.instance.Play("snd_super_power_dissapear_ball_show_again");
            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
            Destroy(_vanishingBall);
        }
    }
}
