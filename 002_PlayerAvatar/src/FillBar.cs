/*
 * Holds a fill value clamped to 0–1, mirrors it onto a UI image's fill amount, hides the
 * empty-state image once full, and raises OnBarFilled each time an assignment leaves the value at
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillBar: MonoBehaviour
{
    public Observable.Subject OnBarFilled = new Observable.Subject();

    private float _fill;

	[SerializeField]
	private Image _image;

    [SerializeField]
    private Image _emptyImage;

	private void Awake ()
	{
        _image = GetComponent<Image>();    
	}

    public float Fill
    {
        get { return _fill; }
        set
        {
            _fill = Mathf.Clamp( value, 0f, 1f );
            UpdateView();
            if(_fill == 1)
            {
                OnBarFilled.Rise();
            }
        }
    }

    public void AddFill(float amount)
    {
        // Once full, further additions return early, so calling AddFill on a full bar raises no
        // second event.
        if(Fill == 1)
        {
            return;
        }
        Fill += amount;
    }

    public void UpdateView()
    {
        _image.fillAmount = Fill;
        _emptyImage.enabled = (Fill < 1);
    }

    public void ResetFill()
    {
        Fill = 0f;
    }

}
