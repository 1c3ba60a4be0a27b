/*
 * A falling barrier raised for one player. Initialize stores the owner, clamps the height, sets
 * the fall speed and stretches the border and barrier sprites to fit. Each physics step the block
 * speeds up under gravity and moves down, but never past the ground found by a downward raycast.
 * While active, it sends balls last touched by anyone other than the owner straight back
 * horizontally and shows a hit effect. Destroy plays the exit effects, stops blocking after 0.4 s
 * and removes the object after 1 s.
 */
using UnityEngine;

public class InstantBlockController : MonoBehaviour
{
    [SerializeField]
    private GameObject _hitPrefab;
    private SpriteRenderer _renderer;
    private Collider2D _collider;

    [SerializeField]
    private float _fallingInitialVelocity = 3.0f;
    private Vector2 raycastOffset = Vector2.zero;
    [SerializeField]
    private LayerMask groundMask;

    [Header("Content")]
    [SerializeField]
    private SpriteRenderer leftBorder;
    [SerializeField]
    private SpriteRenderer rightBorder;
    [SerializeField]
    private SpriteRenderer barier;
    [SerializeField]
    private ParticleSystem barierParticles;

    [Space(20)]
    [SerializeField]
    private Animator blockAnimator;
    [SerializeField]
    private ParticleSystem destroyingBlockParticles;

    /// <summary>
    /// Heights are in world units. A requested height is clamped between _minHeight and _maxHeight,
    /// and _initialBarierHeight sets how much shorter the barrier is than the borders.
    /// </summary>
    private float _height = 3.3f;
    private float _initialBarierHeight = 2.6f;
    private float _minHeight = 3.3f;
    private float _maxHeight = 4.4f;

    private float _fallingVelocity;
    private Transform _transform;
    private PlayerAvatar.Player _owner;

    private bool blockActive = true;

    private bool playedGroundSound;

    private void Awake()
    {
        _transform = transform;
        _renderer = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
        // The ray starts 0.05 units below the pivot, so it begins just under the block's own
        // position.
        raycastOffset = Vector2.down * 0.05f;
        _fallingVelocity = _fallingInitialVelocity;
    }

    public void Initialize(PlayerAvatar.Player owner, float height, float fallingVelocity)
    {
        _owner = owner;
        // For example, a requested height of 5 becomes 4.4, and a requested 2 becomes 3.3.
        _height = Mathf.Clamp(height, _minHeight, _maxHeight);
        _fallingVelocity = fallingVelocity;

        var leftBorderSize = leftBorder.size;
        leftBorderSize.y = _height;
        leftBorder.size = leftBorderSize;

        var rightBorderSize = rightBorder.size;
        rightBorderSize.y = _height;
        rightBorder.size = rightBorderSize;

        var barierSize = barier.size;
        // The barrier is 0.7 shorter than the borders (|3.3 − 2.6|): a height of 4.4 gives 3.7,
        // and a height of 3.3 gives 2.6.
        barierSize.y = _height - Mathf.Abs(_minHeight - _initialBarierHeight);
        barier.size = barierSize;

        var audioController = Singleton<AudioController>.instance;
        audioController.Play("snd_super_power_activate_standard");
        audioController.Play("snd_super_power_curtain_appear_on_screen");
    }

    private void FixedUpdate()
    {
        if(!barierParticles.isPlaying)
        {
            barierParticles.Play();
        }

        // Velocity gains |g|·dt each step. With gravity −9.81 and a 0.02 s step that is about
        // 0.196 per step, so the fall accelerates.
        _fallingVelocity += Mathf.Abs(Physics2D.gravity.y * Time.fixedDeltaTime);
        RaycastHit2D hit = Physics2D.Raycast(_transform.position.ToVector2() + raycastOffset, Vector2.down, 5.0f, groundMask);
        Vector3 movement = Vector3.down * _fallingVelocity * Time.fixedDeltaTime;
        if (hit.collider != null)
        {
            // Capping the step at the hit distance stops the block on the ground instead of
            // letting it pass through.
            movement = Vector3.ClampMagnitude(movement, hit.distance);
            // The flag makes the touch sound play once, on the first step whose ray finds ground
            // within 5 units.
            if(!playedGroundSound)
            {
                Singleton<AudioController>.instance.Play("snd_super_power_curtain_touch_ground");    
                playedGroundSound = true;
            }
        }
        _transform.position += movement;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // This flag is cleared 0.4 s after Destroy starts, so the fading block stops reflecting
        // balls.
        if (!blockActive)
            return;
        Ball ball = other.GetComponent<Ball>();
        VolleyBall volleyBall = other.GetComponent<VolleyBall>();
        // Only objects that carry both Ball and VolleyBall are reflected.
        if (ball != null && volleyBall != null)
        {
            // The owner's own shots pass through.
            if (volleyBall.LastPlayer == _owner)
                return;
            Vector3 lVelocity = ball.GetVelocity();
            // Horizontal velocity is reversed and vertical velocity is dropped: (4, −2, 0) becomes
            // (−4, 0).
            Vector2 lNewVelocity = new Vector2(-lVelocity.x, 0);
            ball.HitBall(lNewVelocity.ToVector3());
            // The effect appears at the block's x and z and at the ball's y, and is removed after
            // 1 s.
            Vector3 hitPosition = Vector3.Scale(transform.position, new Vector3(1, 0, 1))
                             + Vector3.Scale(Vector3.up, other.transform.position);
            Destroy(Instantiate(_hitPrefab, hitPosition, Quaternion.identity), 1f);
        }
    }

    /// <summary>
    /// The effects start at once, blocking continues for 0.4 s more, and the object is removed
    /// after 1 s.
    /// </summary>
    internal void Destroy()
    {
        Singleton<AudioController>.instance.Play("snd_super_power_curtain_dissapear");
        destroyingBlockParticles.Play(true);
        blockAnimator.SetTrigger("Destroy");
        StartCoroutine(DisableBlock());
        Destroy(gameObject, 1.0f);
    }

    private System.Collections.IEnumerator DisableBlock()
    {
        yield return new WaitForSeconds(0.4f);
        blockActive = false;
    }
}
