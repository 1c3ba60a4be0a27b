/*
 * Shows the popup telling the player they lack cards. It registers for back handling on wake,
 * fades in with a sound on Start, shows whatever count it is given, and fades out on a back
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_LackOfCardsPanel : MonoBehaviour, IBackAction
{
	[SerializeField]
	private Text _cardsCountText;

	CanvasPanelAnimation _canvasAnimation;

	private void Awake()
	{
		_canvasAnimation = GetComponent<CanvasPanelAnimation>();
		Singleton<Globals>.instance.backManager.RegisterObject(this);
	}

	private void Start()
	{
		_canvasAnimation.FadeIn();
		Singleton<AudioController>.instance.Play("snd_cards_not_enough");
	}

	public void SetCardsCount(int count)
	{
		_cardsCountText.text = count.ToString();
	}

	public void OnBackAction()
	{
		Singleton<AudioController>.instance.Play("snd_button");

		_canvasAnimation.FadeOut();
	}
}
