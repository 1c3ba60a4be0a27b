using UnityEngine;
using UnityEngine.UI;

namespace OutfitsPanel
{
	/// <summary>
	/// The buy button under the outfits grid for a skin the player does not own: it shows the
	/// skin's price in cards of its type, and a click raises OnBuyOutfitButtonPressed.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class UI_BuySkinButton : MonoBehaviour
	{
		[SerializeField] private Text _priceText;
		[SerializeField] private Image _cardIcon;
		/// <summary>
		/// Card sprites for NORMAL, SPECIAL and LEGENDARY, in that order.
		/// </summary>
		[SerializeField] private Sprite[] _cardSprites;

		private int _skinId;

		private void Awake()
		{
			GetComponent<Button>().onClick.AddListener(() => OutfitObservers.OnBuyOutfitButtonPressed.Rise(_skinId));
		}

		public void Show(int skinId, SkinType skinType)
		{
			_skinId = skinId;
			_priceText.text = Singleton<SkinsManager>.instance.GetSkin(skinId).shopPrice.ToString();
			_cardIcon.sprite = _cardSprites[(int)skinType - 1];
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
