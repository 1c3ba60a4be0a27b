/*
 * Animates a sprite arrow for tutorial hints. PlayAnimation restores full alpha and ping-pongs a 0
 * to 1 value that moves the arrow from its Awake position along direction and shrinks an optional
 * circle. HideArrow fades the sprite and circle alpha from 1 to 0 over 0.5 s. Both stop any
 * running tween on the object first. iTween calls the private update methods by name.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TutorialArrow : MonoBehaviour
{
    private Transform _transform;
    private SpriteRenderer _spriteRenderer;

    [SerializeField] private Transform _arrowCircle;
    [SerializeField] private SpriteRenderer _arrowCircleRenderer;
    public Vector3 direction = Vector3.down;
    /// <summary>
    /// One leg of the ping-pong lasts 1 / animationSpeed seconds; the default 2 gives 0.5 s each
    /// way.
    /// </summary>
    public float animationSpeed = 2;
    public float moveDistance = 1;
    /// <summary>
    /// Captured once in Awake, so repeated plays always start from the same point rather than from
    /// a moved position.
    /// </summary>
    private Vector3 initialPosition = Vector3.zero;

    private void Awake()
    {
        _transform = transform;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        initialPosition = _transform.position;
    }

    [ContextMenu("Play Animation")]
    public void PlayAnimation()
    {
        if (_arrowCircle != null)
        {
            _arrowCircle.gameObject.SetActive(true);
        }
        // A faded arrow is shown again.
        _spriteRenderer.color = _spriteRenderer.color.GetWithAlpha(1f);
        if (_arrowCircleRenderer != null)
        {
            _arrowCircleRenderer.color = _arrowCircleRenderer.color.GetWithAlpha(1f);
        }
        // Stopping first prevents an earlier play or hide tween from running alongside this one.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0, "to", 1, "time", 1f / animationSpeed, 
                "onupdate", "UpdateArrowPosition", "easetype",
                iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
    }

    public void HideArrow()
    {
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 1, "to", 0, "time", 0.5f, "onupdate", "HideArrowAnimation"));
    }

    private void UpdateArrowPosition(float progress)
    {
        // Unclamped lerp; with the defaults the arrow moves 1 unit down at progress 1.
        _transform.position = Vector3.LerpUnclamped(initialPosition, initialPosition + direction * moveDistance,
            progress);
        if (_arrowCircle != null)
        {
            // The circle scales from 1 at progress 0 down to 0.2 at progress 1.
            var scaling = progress * 0.8f;
            _arrowCircle.localScale = Vector3.one * (1.0f - scaling);
        }
    }


    private void HideArrowAnimation(float progress)
    {
        var color = _spriteRenderer.color;
        color.a = progress;
        _spriteRenderer.color = color;
        if (_arrowCircleRenderer != null)
        {
            // The circle gets the arrow sprite's whole color, RGB included, not only its alpha.
            _arrowCircleRenderer.color = color;
        }
    }
}
