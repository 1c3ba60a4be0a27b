/*
 * A component added to a ball at run time marks it as a fireball. It tints the ball red, attaches
 * the fireball effect prefab as a child, and waits for an OnPlayerHitBall event for that same
 * ball. The player who hits the ball is put into OnFireState for the stored time, and then the
 * component removes itself. OnDestroy unregisters the listener and fades out the effect.
 * Initialize must run straight after AddComponent, because the handler reads the fields it fills.
 */
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public class FireBallController : MonoBehaviour
    {
        private const string FIRE_BALL_PREFAB = "SuperPowers/FireBall";

        private PlayerAvatar.Player _owner;

        private float _time = 0f;
        private Ball _ball;

        private SpriteRenderer _ballRenderer;
        private GameObject fireBallObject;

        /// <summary>
        /// activeTime becomes the OnFireState duration for whoever hits the ball next.
        /// </summary>
        public void Initialize(PlayerAvatar.Player owner, float activeTime)
        {
            _time = activeTime;
            _owner = owner;
            _ball = GetComponent<Ball>();
            _ballRenderer = GetComponent<SpriteRenderer>();

            _ballRenderer.color = Color.red;

            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);

            InstantiateFireBall();
        }

        private void InstantiateFireBall()
        {
            var effect = Resources.Load<GameObject>(FIRE_BALL_PREFAB);
            fireBallObject = Instantiate(effect, transform);
        }

        private void OnPlayerHitBall(PlayerAvatar.Player player, Ball ball)
        {
            // Events for other balls are ignored; any player hitting this ball, including its
            // owner, sets it off.
            if (_ball != ball)
                return;

            _ballRenderer.color = Color.white;
            player.SetState(new OnFireState(player, _time));

            AudioController.instance.Play("snd_super_power_fire_shoot_touch_opponent");

            // This removes only this component, not the ball; OnDestroy then restores nothing else
            // but cleans up the effect.
            Destroy(this);
        }

        private void OnDestroy()
        {
            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);

            // The sprite is hidden and the particles are cleared at once, and the object itself
            // goes half a second later.
            if (fireBallObject != null)
            {
                fireBallObject.GetComponent<SpriteRenderer>().enabled = false;
                foreach (var particle in fireBallObject.GetComponentsInChildren<ParticleSystem>())
                {
                    particle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                }
                Destroy(fireBallObject, 0.5f);
                fireBallObject = null;
            }
        }
    }
}
