/*
 * Two-position toggle that swaps a sprite and moves its image between positionOff and positionOn.
 * Start does this instantly; a click does it with an iTween value tween. Subclasses set isOn
 * before SetStartState and record their own state in On and Off, because OnClick only calls On or
 * Off and never changes isOn.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ToggleButton : MonoBehaviour
{
	public float slideTime = 1;
	
	public Image image;
	public Sprite spriteOn;
	public Sprite spriteOff;
	public Vector2 positionOn;
	public Vector2 positionOff;
	
	protected bool isOn = false;
	
	private RectTransform imageRectTransform;
	
	protected virtual void Awake ()
	{
		if (image != null)
		{
			imageRectTransform = image.GetComponent<RectTransform> ();
		}
	}
	
	protected virtual void Start () {
		SetStartState ();
	}
	
	protected virtual void SetStartState ()
	{
		if (isOn)
        {
			On(false);
		}
		else
        {
			Off(false);
		}
	}
	
	public virtual void OnClick ()
	{		
		if (isOn)
        {
			Off(true);
		}
		else
        {
			On(true);
		}
	}
	
	protected virtual void On (bool showAnimation)
	{
		image.sprite = spriteOn;

		// Stops any running tween first, so a quick second click does not leave two tweens driving
		// MoveTo at once.
		iTween.Stop (this.gameObject);
		
		if (!showAnimation)
		{
			image.transform.localPosition = positionOn;
		}
		else
		{
			// The tween calls MoveTo by name with progress running from 0 to 1; Off runs it from 1
			// to 0.
			iTween.ValueTo (this.gameObject, iTween.Hash("from", 0, "to", 1, "time", slideTime, "onupdate", "MoveTo", "easetype", iTween.EaseType.easeOutBack));
		}
	}
	
	protected virtual void Off (bool showAnimation)
	{
		image.sprite = spriteOff;
		
		iTween.Stop (this.gameObject);
		
		if (!showAnimation)
		{
			image.transform.localPosition = positionOff;
		}
		else
		{
			iTween.ValueTo (this.gameObject, iTween.Hash("from", 1, "to", 0, "time", slideTime, "onupdate", "MoveTo", "easetype", iTween.EaseType.easeOutBack));
		}
	}
	
	private void MoveTo (float progress)
	{
		if (imageRectTransform != null)
		{
			// Vector2.Lerp clamps progress to the 0 to 1 range, so easeOutBack overshoot never
			// moves the image past either end.
			imageRectTransform.anchoredPosition = Vector2.Lerp(positionOff, positionOn, progress);
		}
	}
}
