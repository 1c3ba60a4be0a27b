/*
 * A short-lived debris ball. It spawns hit particles once, is pushed with a given velocity, then
 * fades linearly from opaque to transparent over its duration and destroys itself.
 */
using UnityEngine;

public class DestroyedVolleyBall : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem hitParticles;

    private float _duration = 1;
    private float _timeLeft = 1;

    private SpriteRenderer _ballSpriteRenderer;
    private Ball _targetBall;

    private void Awake()
    {
        _targetBall = GetComponent<Ball>();
        _ballSpriteRenderer = GetComponent<SpriteRenderer>();

        if (hitParticles != null)
        {
            // Particles appear 0.05 units below the ball and are not parented to it, so they
            // outlive this object.
            ParticleSystem ps = Instantiate(hitParticles, transform.position + Vector3.down * 0.05f, Quaternion.identity);
            ps.Play();
        }
    }

    public void SetVelocity(Vector3 velocity)
    {
        _targetBall.HitBall(velocity);
    }

    public void SetDuration(float duration)
    {
        _timeLeft = duration;
        _duration = duration;
    }

    void Update()
    {
        _timeLeft -= Time.deltaTime;

        // Alpha is the remaining fraction: with a duration of 0.5, after 0.25 s alpha is 0.5. A
        // duration of 0 would divide by zero.
        _ballSpriteRenderer.color = _ballSpriteRenderer.color.GetWithAlpha(_timeLeft / _duration);
        
        if (_timeLeft <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
