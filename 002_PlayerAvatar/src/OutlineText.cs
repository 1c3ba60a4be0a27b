/*
 * Draws text as two stacked TextMeshProUGUI children, a shadow and a face, whose text is kept
 * equal through Text. Reset creates whichever child is missing, sized and centered to this
 * RectTransform. When both are created in one Reset, the face is created second and moved to the
 * last sibling, so it draws over the shadow.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
[ExecuteInEditMode]
public class OutlineText : MonoBehaviour
{
	[SerializeField]
	private string text;

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
			// Both children must be assigned, or setting Text fails.
			_shadowTMP.text = text;
			_textTMP.text = text;
		}
	}

	public int fontSize = 36;
	public TextAlignment alignment;
	public TMP_FontAsset fontAsset;

	public TextMeshProUGUI _shadowTMP;
	public TextMeshProUGUI _textTMP;

	public Color textColour = Color.black;
	public Color shadowColour = Color.white;
	[Range(0f, 1f)]
	public float faceSoftness = 0;
	[Range(-1f, 1f)]
	public float faceDilate = 1;
	
	void Reset()
	{
		// A child is created only if its field is empty and no child with that name exists; an
		// existing child with an empty field is left unassigned.
		if (_shadowTMP == null && transform.Find ("_shadowTMP") == null)
		{
			_shadowTMP =  InstantiateTextMeshProUGUI ("_shadowTMP");
			FitRect(_shadowTMP.GetComponent<RectTransform> ());
		}
		if(_textTMP == null && transform.Find ("_textTMP") == null)
		{
			_textTMP = InstantiateTextMeshProUGUI ("_textTMP");
			FitRect(_textTMP.GetComponent<RectTransform> ());
		}
	}

	void OnValidate()
	{
	}

	void FitRect(RectTransform targetRectTransform)
    {
		RectTransform rectTransform = GetComponent<RectTransform> ();
		// The anchors are centered and the size and scale are copied, so the child matches this
		// rect and sits on its center.
		targetRectTransform.anchorMax = new Vector2(.5f, .5f);
		targetRectTransform.anchorMin = new Vector2(.5f, .5f);
	    targetRectTransform.sizeDelta = rectTransform.sizeDelta;
	    targetRectTransform.anchoredPosition = Vector2.zero;
	    targetRectTransform.localScale = rectTransform.localScale;
	}

	TextMeshProUGUI InstantiateTextMeshProUGUI(string name)
	{
		GameObject textObject = new GameObject(name, typeof(RectTransform), typeof(TextMeshProUGUI));
		textObject.transform.SetParent(transform);
		textObject.transform.SetAsLastSibling();

		return textObject.GetComponent<TextMeshProUGUI>();
	}

	void OnTransformParentChanged()
    {
    }

	void OnRectTransformDimensionsChange()
    {
    }
	
	/// <summary>
	/// Left, Center and Right map to the midline options; any other value falls back to Midline.
	/// </summary>
	TMPro.TextAlignmentOptions GetAlignment(TextAlignment alignment)
    {
		switch(alignment)
		{
			case TextAlignment.Left:
				return TextAlignmentOptions.MidlineLeft;
			case TextAlignment.Center:
				return TextAlignmentOptions.Midline;
			case TextAlignment.Right:
				return TextAlignmentOptions.MidlineRight;
			default: 
				return TextAlignmentOptions.Midline;
		}
	}
}
