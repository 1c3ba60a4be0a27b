/*
 * Outfit shop panel. Start fills the normal, special and legendary grids from SkinsManager, marks
 * the worn skin, fades in and forces a layout pass. Card presses arrive via
 * OnOutfitElementPressed: an owned skin is worn and saved at once, while an unowned one brings up
 * the buy button. A buy request on OnBuyOutfitButtonPressed checks the card balance of the skin's
 * type. It then either opens a lack-of-cards panel, or spends the cards, unlocks and wears the
 * skin, notifies the cards, logs analytics and saves.
 */
using UnityEngine;  
using System.Collections.Generic;
using UnityEngine.UI;

namespace OutfitsPanel  
{  
    [RequireComponent(typeof(CanvasPanelAnimation))]
    public class UI_OutfitsPanel : MonoBehaviour, IBackAction
    {
        [Space(20)]
        [SerializeField] private UI_OutfitsGrid _normalOutfitsGrid;
        [SerializeField] private UI_OutfitsGrid _specialOutfitsGrid;
        [SerializeField] private UI_OutfitsGrid _legendaryOutfitsGrid;
        [SerializeField] private UI_BuySkinButton _buySkinButton;
        
        private CanvasPanelAnimation _panelAnimation;

        private void Awake()
        {
            _panelAnimation = GetComponent<CanvasPanelAnimation>();

            Singleton<Globals>.instance.backManager.RegisterObject(this);
            OutfitObservers.OnOutfitElementPressed.Register(OnSkinSelected);
            OutfitObservers.OnBuyOutfitButtonPressed.Register(OnBuyOutfitButtonPressed);

            var titlePanel = FindObjectOfType<UITitlePanel>();
            if (titlePanel != null)
                titlePanel.SetTitle(Singleton<LanguageController>.instance.GetStringWithSpaces("OutfitsPanel_Title"));
        }

        private void Start()
        {
            var normalSkins = Singleton<SkinsManager>.instance.GetAllSkinsWithFilter(SkinType.NORMAL, false);
            InitializeSkinsGrid(normalSkins, _normalOutfitsGrid);

            var specialSkins = Singleton<SkinsManager>.instance.GetAllSkinsWithFilter(SkinType.SPECIAL, false);
            InitializeSkinsGrid(specialSkins, _specialOutfitsGrid);

            var legendarySkins = Singleton<SkinsManager>.instance.GetAllSkinsWithFilter(SkinType.LEGENDARY, false);
            InitializeSkinsGrid(legendarySkins, _legendaryOutfitsGrid);

            // Cards already got isOn from ConvertSkinData, and re-raising the saved choice makes
            // every card settle on that one skin.
            OutfitObservers.OnSkinSelected.Rise(Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin);

            _panelAnimation.FadeIn();

            // Run after the grids are filled so the new cards are positioned now rather than at a
            // later layout pass.
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            var components = GetComponentsInChildren<LayoutGroup>();
            foreach(var component in components)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(component.GetComponent<RectTransform>());
            }
        }

        private void InitializeSkinsGrid(List<SkinData> skinsData, UI_OutfitsGrid outfitsGrid)
    	{
    		foreach(var skinData in skinsData)
    		{
    			var outfitData = ConvertSkinData(skinData);
    			outfitsGrid.AddElement(outfitData, GetOwnedCards(skinData.skinType));
    		}
    	}

        /// <summary>
        /// Handles a card press. An owned skin is worn and saved, then OnSkinSelected restyles the
        /// cards. An unowned skin only opens the buy button for that id and type, and nothing is
        /// saved.
        /// </summary>
        public void OnSkinSelected(int skinId)
        {
            var selectedSkinData = Singleton<SkinsManager>.instance.GetSkin(skinId);

            bool owned = Singleton<UserPreferences>.instance.playerData.skins.IsOwned(selectedSkinData.id);
            if (owned)
            {
                _buySkinButton.Hide();
                Singleton<UserPreferences>.instance.playerData.skins.SetSkin(skinId);
                Singleton<UserPreferences>.instance.Save();
                OutfitObservers.OnSkinSelected.Rise(skinId);
                return;
            }

            _buySkinButton.Show(selectedSkinData.id, selectedSkinData.skinType);
        }

        public void OnBuyOutfitButtonPressed(int skinId)
        {
            Singleton<AudioController>.instance.Play("snd_button");
            
            var selectedSkinData = Singleton<SkinsManager>.instance.GetSkin(skinId);
            int ownedCards = GetOwnedCards(selectedSkinData.skinType);

            // Shortfall path: a price of 10 with 4 cards opens the warning with 6 missing and
            // leaves the balance and ownership unchanged.
            if (ownedCards < selectedSkinData.shopPrice)
            {
                var warningPanel = LackOfCardsPanelFactory.CreatePanel(selectedSkinData.skinType);
                warningPanel.SetCardsCount(selectedSkinData.shopPrice - ownedCards);
                Singleton<UserPreferences>.instance.Save();
                return;
            }

            _buySkinButton.Hide();

            BuySkin(selectedSkinData.id, selectedSkinData.shopPrice, selectedSkinData.skinType);

            Singleton<UserPreferences>.instance.playerData.skins.SetSkin(skinId);

            // Bought is raised before selected, so each card already has owned set when the
            // selection restyles it.
            OutfitObservers.OnSkinBought.Rise(skinId);
            OutfitObservers.OnSkinSelected.Rise(skinId);

            CustomAnalytics.AnalyticsController.OnBuySkin(selectedSkinData.skinType, selectedSkinData.id);
            Singleton<UserPreferences>.instance.Save();
        }

        /// <summary>
        /// Current card balance for a skin type; any type outside the three handled returns 0.
        /// </summary>
        private int GetOwnedCards(SkinType skinType)
        {
            switch (skinType)
            {
                case SkinType.NORMAL: return Singleton<UserPreferences>.instance.playerData.cardsSkinNormal;
                case SkinType.SPECIAL: return Singleton<UserPreferences>.instance.playerData.cardsSkinSpecial;
                case SkinType.LEGENDARY: return Singleton<UserPreferences>.instance.playerData.cardsSkinLegendary;
            }

            return 0;
        }

        /// <summary>
        /// The matching balance drops by price, and OnCardsAmountChanged carries the new total. For
        /// example, 12 normal cards and a price of 5 sends 7 with NORMAL. The caller has already
        /// compared the balance with the price.
        /// </summary>
        private void BuySkin(int skinId, int price, SkinType skinType)
        {
            switch (skinType)
            {
                case SkinType.NORMAL:
                    Singleton<UserPreferences>.instance.playerData.cardsSkinNormal -= price;
                    OutfitObservers.OnCardsAmountChanged.Rise(Singleton<UserPreferences>.instance.playerData.cardsSkinNormal, SkinType.NORMAL);
                    break;
                case SkinType.SPECIAL:
                    Singleton<UserPreferences>.instance.playerData.cardsSkinSpecial -= price;
                    OutfitObservers.OnCardsAmountChanged.Rise(Singleton<UserPreferences>.instance.playerData.cardsSkinSpecial, SkinType.SPECIAL);
                    break;
                case SkinType.LEGENDARY:
                    Singleton<UserPreferences>.instance.playerData.cardsSkinLegendary -= price;
                    OutfitObservers.OnCardsAmountChanged.Rise(Singleton<UserPreferences>.instance.playerData.cardsSkinLegendary, SkinType.LEGENDARY);
                    break;
            }

            Singleton<UserPreferences>.instance.playerData.skins.UnlockSkin(skinId);
        }

        public void OnBackAction()
        {
            // Back presses are ignored while the panel animation reports it is not interactable.
            if (!_panelAnimation.Interactable)
                return;

            _buySkinButton.Hide();
            _panelAnimation.FadeOut();
            CharacterDevelopmentObservers.OnOutfitsPanelClosed.Rise();
        }

        /// <summary>
        /// The icon is loaded from Resources by the skin's shopImage path, and owned and isOn come
        /// from the saved player skins.
        /// </summary>
        private OutfitData ConvertSkinData(SkinData data)
        {
            var outfitIcon = Resources.Load<Sprite>(data.shopImage);
            bool owned = Singleton<UserPreferences>.instance.playerData.skins.IsOwned(data.id);
            bool isOn = Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin == data.id;

            return new OutfitData(data.id, 
                data.shopPrice, 
                data.skinType, 
                outfitIcon, 
                owned,
                isOn);
        }

        private void OnDestroy()
        {
            OutfitObservers.OnOutfitElementPressed.Unregister(OnSkinSelected);
            OutfitObservers.OnBuyOutfitButtonPressed.Unregister(OnBuyOutfitButtonPressed);
        }

        /// <summary>
        /// Loads the panel prefab from Resources and instantiates it; the instance's Awake and
        /// Start then build and show it.
        /// </summary>
        public static UI_OutfitsPanel CreatePanel()
        {
            var asset = Resources.Load<UI_OutfitsPanel>("UI/PlayerDevelopment/UI_OutfitsPanel");
            return Instantiate(asset);
        }
    }  
}  
