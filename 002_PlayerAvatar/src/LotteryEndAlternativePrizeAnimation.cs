/*
 * Runs a two-step reveal on the lottery result panel: after a 1.3 s pause the item texts slide 30
 * units down and fade out over 0.4 s, then the alternative-prize group slides 30 units down while
 * fading in over 0.4 s. Both tweens read and reset previousTweenValue, which is set to 0 before
 * each one so that each tween's per-update steps add up to 30 units.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LotteryEndAlternativePrizeAnimation : MonoBehaviour
{
	private Text itemText;

	private Text itemSecondText;

	private Transform alternativePrize;

	private CanvasGroup alternativePrizeCanvasGroup;

	private Text duplicateText;

	private Text alternativePrizeValue;

	private float previousTweenValue;

	/// <summary>
	/// Awake runs as soon as the component is added to an active object, so the setters below can
	/// be called right after AddComponent. They rely on DefineConnections having already run here.
	/// </summary>
	private void Awake()
	{
		DefineConnections();

		alternativePrize.gameObject.SetActive(true);

		StartCoroutine(HideItemDescription());
	}

	public void SetDuplicateTextColor(Color color)
	{
		duplicateText.color = color;
	}

	public void SetAlternativePrizeValue(int value)
	{
		alternativePrizeValue.text = value.ToString();
	}

	private void DefineConnections()
	{
		itemText = base.transform.FindDeepChild("Item_Text").GetComponent<Text>();
		itemSecondText = base.transform.FindDeepChild("Item_SecondText").GetComponent<Text>();
		alternativePrize = base.transform.FindDeepChild("AlternativePrize");
		alternativePrizeCanvasGroup = alternativePrize.GetComponent<CanvasGroup>();
		duplicateText = base.transform.FindDeepChild("AlternativePrize_Duplicate").GetComponent<Text>();
		alternativePrizeValue = base.transform.FindDeepChild("AlternativePrize_Value").GetComponent<Text>();
	}

	private IEnumerator HideItemDescription()
	{
		yield return new WaitForSeconds(1.3f);
		previousTweenValue = 0f;
		// iTween calls the update and complete handlers by method name, so renaming either private
		// method stops that step of the animation without a compile error.
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.4f, "onupdate", "HidingItemDescriptionTween", "easetype", iTween.EaseType.easeInCubic, "oncomplete", "ShowAlternativePrize"));
	}

	private void ShowAlternativePrize()
	{
		previousTweenValue = 0f;
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.4f, "onupdate", "ShowingAlternativePrizeTween", "easetype", iTween.EaseType.easeInOutCubic));
	}

	private void HidingItemDescriptionTween(float value)
	{
		// Moves by the change since the last update, not by the absolute value. For example,
		// updates at 0.5 and then 1.0 give two 15-unit steps, 30 units in total.
		float slideStep = (value - previousTweenValue) * 30f;
		previousTweenValue = value;

		itemText.GetComponent<RectTransform>().anchoredPosition += Vector2.down * slideStep;
		itemSecondText.GetComponent<RectTransform>().anchoredPosition += Vector2.down * slideStep;

		SetTextAlpha(itemText, 1f - value);
		SetTextAlpha(itemSecondText, 1f - value);
	}

	private void ShowingAlternativePrizeTween(float value)
	{
		float slideStep = (value - previousTweenValue) * 30f;
		previousTweenValue = value;

		alternativePrize.GetComponent<RectTransform>().anchoredPosition += Vector2.down * slideStep;
		// The canvas group's alpha fades every child of the alternative prize together, while the
		// item texts above are faded one by one.
		alternativePrizeCanvasGroup.alpha = value;
	}

	private void SetTextAlpha(Text text, float alpha)
	{
		Color color = text.color;
		color.a = alpha;
		text.color = color;
	}
}
