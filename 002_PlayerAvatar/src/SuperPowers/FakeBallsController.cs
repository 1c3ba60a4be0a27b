/*
 * Makes a decoy ball: on creation it plays the ball's additional-ball spawn sound and sets its own
 * floor-touch sound. It is then given a velocity and a fade duration, waits 0.3 seconds, fades its
 * sprite to transparent and destroys its object.
 */
using UnityEngine;

namespace SuperPowers
{
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(Ball))]
    public class FakeBallsController : MonoBehaviour
    {
        private SpriteRenderer _ballSpriteRenderer;
        private Ball _targetBall;

        private float _disapearSpeed = 1f;
        private float _disapearDelay = 0.3f;
        private float _disapearProgress = 1.0f;
        private float _existTime;

        void Awake()
        {
            _targetBall = GetComponent<Ball>();
            _ballSpriteRenderer = GetComponent<SpriteRenderer>();
            _targetBall.PlaySpawnAdditionalBallSound();
            _targetBall.SetOnTouchFloorSound("snd_super_power_fake_ball_touch_ground");
        }

        public void SetVelocity(Vector3 velocity)
        {
            _targetBall.HitBall(velocity);
        }

        public void SetDuration(float duration)
        {
            // Alpha falls from 1 at this rate per second after the delay. A duration of 2 gives
            // 0.5 per second, so the ball vanishes 2.3 seconds after spawning; without this call
            // the fade takes one second.
            _disapearSpeed = 1.0f / duration;
        }

        void Update()
        {
            _existTime += Time.deltaTime;
            if (_existTime > _disapearDelay)
            {
                _disapearProgress -= _disapearSpeed * Time.deltaTime;
                _ballSpriteRenderer.color = _ballSpriteRenderer.color.GetWithAlpha(_disapearProgress);
                if(_disapearProgress <= 0f)
                    Destroy(gameObject);
            }
        }

        private System.Collections.IEnumerator PlaySpawnSound()
        {
            yield return new WaitForSeconds(0.5f);
            AudioController.instance.Play("snd_super_power_extra_or_fake_ball_appear_on_screen");
        }
    }
}
