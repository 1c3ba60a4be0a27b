/*
 * One card in an outfit grid. Initialize stores a copy of its OutfitData and picks one of three
 * looks: unowned (price label plus dimmed, tinted icon), owned (plain), or dressed (currently
 * worn). After that the card keeps itself current through the OutfitObservers skin-bought,
 * skin-selected and cards-changed events, which it subscribes to in Awake and drops in OnDestroy.
 * A click only raises OnOutfitElementPressed with its ID and plays a sound, leaving the decision
 * to the panel.
 */
using UnityEngine.UI;  
using UnityEngine;  
	
namespace OutfitsPanel  
{  
	[RequireComponent(typeof(Button))]
    public class UI_OutfitElement : MonoBehaviour
	{
		[Header("Panel Essentials")]
		[SerializeField] private GameObject _priceObject;
		[SerializeField] private GameObject _pipeObject;
		
		[Space(20)]
		[Header("Panel Data")]
		[SerializeField] private Color _ownedPipeColor = Color.white;
		[SerializeField] private Color _inactiveSkinColor = Color.white;
		
		[Space(20)]
		[Header("UI Elements")]
		[SerializeField] private Text _priceText;
		[SerializeField] private Image _ownedPipe;
		[SerializeField] private Image _outfitIcon;
		[SerializeField] private Image _outfitBackground;
		[SerializeField] private Sprite _isOnBackground;
		[SerializeField] private Sprite _ownedBackground;
		
		private Button _outfitButton;
		/// <summary>
		/// Handlers change owned and isOn only in this copy.
		/// </summary>
		private OutfitData _data;
		
		/// <summary>
		/// For an active prefab this runs inside Instantiate, before Initialize, so until then
		/// _data is default with ID 0.
		/// </summary>
		private void Awake()
		{
			_outfitButton = GetComponent<Button>();
			
			OutfitObservers.OnSkinBought.Register(OnSkinBought);
			OutfitObservers.OnSkinSelected.Register(OnSkinSelected);
			OutfitObservers.OnCardsAmountChanged.Register(OnCardsChanged);
		}
		
		/// <summary>
		/// amount is the new card total for that type, and only unowned cards of the type redraw.
		/// For example, 7 cards left shows as 7/10 on a card priced 10.
		/// </summary>
		private void OnCardsChanged(int amount, SkinType type)
		{
			if(_data.skinType == type && !_data.owned)
			{
				InitializeUnownedOutfit(amount);
			}
		}
		
		/// <summary>
		/// The chosen card becomes dressed and the card that was worn reverts to the owned look;
		/// every other card ignores the event.
		/// </summary>
		private void OnSkinSelected(int skinId)
		{
			if(skinId == _data.ID)
			{
				_data.isOn = true;
				InitializeOnOutfitOwned();
			}
			else if (_data.isOn && _data.ID != skinId)
			{
				_data.isOn = false;
				InitializeOnOutfitOwned();
			}
		}
		
		private void OnSkinBought(int skinId)
		{
			if(skinId == _data.ID)
			{
				_data.owned = true;
				InitializeOnOutfitOwned();
			}
		}
		
		
		internal void Initialize(OutfitData outfitData, int ownedCards)
		{
			_data = outfitData;
			UpdatePanelView(ownedCards);
		}
		
		private void UpdatePanelView(int ownedCards)
		{
			_outfitIcon.sprite = _data.skinIcon;
			_outfitIcon.SetNativeSize();
			
			if(!_data.owned)
			{
				InitializeUnownedOutfit(ownedCards);
				return;
			}
			
			InitializeOnOutfitOwned();
		}
		
		private void InitializeUnownedOutfit(int ownedCards)
		{
			_priceObject.SetActive(true);
			_pipeObject.SetActive(false);
			SetPrice(ownedCards, _data.price);
			_outfitIcon.SetAlpha(.7f);
			_outfitButton.interactable = true;
			_outfitButton.transition = Selectable.Transition.SpriteSwap;
			_outfitIcon.color = _inactiveSkinColor;
		}
		
		/// <summary>
		/// White undoes the inactive tint set for unowned cards; isOn then decides between the
		/// dressed and the owned look.
		/// </summary>
		private void InitializeOnOutfitOwned()
		{
			_outfitIcon.color = Color.white;
			if(_data.isOn)
			{
				InitializeDressedOutfit();
				return;
			}
			InitializeOwnedOutfit();
		}
		
		private void InitializeOwnedOutfit()
		{
			_priceObject.SetActive(false);
			_pipeObject.SetActive(true);
			_ownedPipe.color = _ownedPipeColor;
			_outfitBackground.sprite = _ownedBackground;
			_outfitButton.interactable = true;
			_outfitButton.transition = Selectable.Transition.SpriteSwap;
		}
		
		private void InitializeDressedOutfit()
		{
			_priceObject.SetActive(false);
			_pipeObject.SetActive(true);
			_ownedPipe.color = Color.white;
			_outfitBackground.sprite = _isOnBackground;
			_outfitButton.interactable = true;
			// The worn card shows no sprite swap on press but stays clickable.
			_outfitButton.transition = Selectable.Transition.None;
		}
		
		private void SetPrice(int owned, int price)
		{
			_priceText.text = owned + "/" + price;
		}
		
		public void OnElementSelected()
		{
			OutfitObservers.OnOutfitElementPressed.Rise(_data.ID);
			Singleton<AudioController>.instance.Play("snd_suit_up");
		}
		
		private void OnDestroy()
		{
			OutfitObservers.OnSkinBought.Unregister(OnSkinBought);
			OutfitObservers.OnSkinSelected.Unregister(OnSkinSelected);
			OutfitObservers.OnCardsAmountChanged.Unregister(OnCardsChanged);
		}
    }  
}  
