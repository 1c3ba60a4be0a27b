/*
 * Glow behind the super power button. Play fades it in over 1 s with an iTween value tween driving
 * SetVisible. PlayGlowAnimation then starts a pulse that Update runs between scale 1 and 0.7 and
 * alpha 1 and 0.7, taking 0.5 s each way. Stop ends the pulse and fades back to 0, and the Visible
 * flag makes repeated Play or Stop calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SuperPowerGlow : MonoBehaviour
{
    private Image _image;
    private Transform _transform;

    private float _animationTime = 0.5f;
    private Vector3 _minimalScale = new Vector3(0.7f, 0.7f, 1f);
    private Vector3 _maximalScale = Vector3.one;
    private float _minimalAlpha = 0.7f;
    private float _maximalAlpha = 1f;

    private bool _playing;
    private bool _visible;
    private float _glowProgress;
    private bool _deacreasing;
    private float _stateTime;

    public bool Playing
    {
        get { return _playing; }
        private set { _playing = value; }
    }

    public bool Visible
    {
        get { return _visible; }
        set { _visible = value; }
    }

    private void Awake()
    {
        _image = GetComponent<Image>();
        _transform = transform;
    }

    private void Update()
    {
        if (!Playing)
        {
            return;
        }
        _stateTime += Time.deltaTime;
        // After 0.25 s of a shrinking leg, progress is 0.5, so scale and alpha are both 0.85.
        float currentProgress = _stateTime / _animationTime;
        if (_deacreasing)
        {
            _transform.localScale = Vector3.Lerp(_maximalScale, _minimalScale, currentProgress);
            _image.color = _image.color.GetWithAlpha(Mathf.Lerp(_maximalAlpha, _minimalAlpha, currentProgress));
        }
        else
        {
            _transform.localScale = Vector3.Lerp(_minimalScale, _maximalScale, currentProgress);
            _image.color = _image.color.GetWithAlpha(Mathf.Lerp(_minimalAlpha, _maximalAlpha, currentProgress));
        }

        // Lerp clamps progress above 1, so the overshooting frame lands on the end value before
        // the direction flips.
        if(currentProgress >= 1)
        {
            _deacreasing = !_deacreasing;
            _stateTime = 0;
        }
    }

    [ContextMenu("Play")]
    public void Play()
    {
        if (!Visible)
        {
            Visible = true;
            iTween.Stop(gameObject);
            // Starting from _glowProgress lets a fade-in interrupt a fade-out at its current
            // level. iTween calls SetVisible and PlayGlowAnimation by name, so renaming them
            // breaks the tween.
            iTween.ValueTo(gameObject, iTween.Hash("from", _glowProgress, "to", 1, "time", 1f, "onupdate", "SetVisible", "oncomplete", "PlayGlowAnimation"));
        }
    }

    [ContextMenu("Stop")]
    public void Stop()
    {
        if (Visible)
        {
            Playing = false;
            Visible = false;
            // Stopping the running tween cancels a pending fade-in, so PlayGlowAnimation does not
            // start the pulse.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("from", _glowProgress, "to", 0, "time", 1f, "onupdate", "SetVisible"));
        }
    }

    private void SetVisible(float value)
    {
        _glowProgress = value;
        _image.color = _image.color.GetWithAlpha(value);
        _image.transform.localScale = Vector3.one * value;
    }

    private void PlayGlowAnimation()
    {
        iTween.Stop(gameObject);
        Playing = true;
        _deacreasing = true;
        _stateTime = 0;
    }
}
