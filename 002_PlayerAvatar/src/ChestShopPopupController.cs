/*
 * Shop popup that previews either one chest's item list or a bundle's list of chests, then spawns
 * one action button whose prefab depends on how the chest is offered: free open, fixed price,
 * locked until a time, or priced for a limited time. Callers pick an InitializePopUp overload
 * after the popup exists, and every button runs the caller's action and then closes the popup
 * through OnBackAction. The buy handlers charge coins through LootBoxesManager, queue the
 * resulting open statuses in its lootBoxToOpen list, set MainMenuController.isOpenBox and spawn a
 * transition prefab, or open the coin purchase panel when money is short.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake fetches these three components with GetComponent, so they must sit on the same GameObject
/// as this popup.
/// </summary>
[RequireComponent(typeof(CanvasPanelAnimation))]
[RequireComponent(typeof(ItemTypeTile))]
[RequireComponent(typeof(BoxTypeTile))]
public class ChestShopPopupController : MonoBehaviour, IBackAction
{
    public Text containsText;
    /// <summary>
    /// Parent under which the item or chest preview tiles are created.
    /// </summary>
    public RectTransform tilesContentSpawnPoint;
    public RectTransform buttonSpawnPoint;
    public RectTransform boxSpawnPoint;

    [Header("Prefabs")]

    public GameObject BuyNoTimeButton;
    public GameObject BuyTimeButton;
    public GameObject UnlockButton;
    public GameObject OpenButton;
    [Space(20)]
    /// <summary>
    /// This column contents the prefabs that will be instanciated regarding the chest that will be used
    /// </summary>
    public GameObject masterSet;
    /// <summary>
    /// Chest artwork prefabs: SetChestImageAndShadow instantiates one of these three for a single
    /// chest, or masterSet for a bundle, under boxSpawnPoint.
    /// </summary>
    public GameObject legendaryBox;
    public GameObject epicBox;
    public GameObject commonBox;

    ItemTypeTile itemTypeTile;
    BoxTypeTile chestTypeTile;
    LootBoxesManager lootBoxesManager;
    UserPreferences userPreferences;
    LanguageController languageController;
    CanvasPanelAnimation _panelAnimation;


    void Awake()
    {
        lootBoxesManager = Singleton<LootBoxesManager>.instance;
        userPreferences = Singleton<UserPreferences>.instance;
        languageController = Singleton<LanguageController>.instance;

        _panelAnimation = GetComponent<CanvasPanelAnimation>();
        itemTypeTile = GetComponent<ItemTypeTile>();
        chestTypeTile = GetComponent<BoxTypeTile>();

        // Registering with the back manager lets the shared back handling call OnBackAction, which
        // fades the popup out the same way a button click does.
        Singleton<Globals>.instance.backManager.RegisterObject(this);
    }

    void Start()
    {
        _panelAnimation.FadeIn();
    }

    /// <summary>
    /// Used by the back handler and by every popup button, so closing the popup always fades it out
    /// and plays the button sound.
    /// </summary>
    public void OnBackAction()
    {
        _panelAnimation.FadeOut();
        Singleton<AudioController>.instance.Play("snd_button");
    }

    /// <summary>
    /// This popup will instantiate the free item from Verify Connection
    /// </summary>
    public void InitializePopUp(List<LootBoxType> lootBoxTypes, UnityEngine.Events.UnityAction buttonAction)
    {
        // A single type previews that chest's items with its own artwork; any other count,
        // including zero, shows one chest tile per entry with the master set artwork.
        if (lootBoxTypes.Count == 1)
        {
            ShowChestContent(lootBoxesManager.GetLootBoxType(lootBoxTypes[0]));
            SetChestImageAndShadow(true, lootBoxTypes[0]);
        }
        else
        {
            SetChestImageAndShadow(false);
            ShowBundleContent(lootBoxTypes);
        }

        GameObject buttonObj = Instantiate(OpenButton, buttonSpawnPoint);
        buttonObj.GetComponent<ChestPopupButton>().chestShopPopupController = this;
        buttonObj.GetComponent<Button>().onClick.AddListener(buttonAction);
        // Listeners run in the order they were added, so the caller's action runs before the popup
        // fades out.
        buttonObj.GetComponent<Button>().onClick.AddListener(OnBackAction);
    }

    /// <summary>
    ///  this popup will instantiate a chest that its available to buy without time restrictions
    /// </summary>
    public void InitializePopUp(List<LootBoxType> lootBoxTypes, UnityEngine.Events.UnityAction buttonAction, int openPrice)
    {
        if (lootBoxTypes.Count == 1)
        {
            ShowChestContent(lootBoxesManager.GetLootBoxType(lootBoxTypes[0]));
            SetChestImageAndShadow(true, lootBoxTypes[0]);
        }
        else
        {
            SetChestImageAndShadow(false);
            ShowBundleContent(lootBoxTypes);
        }

        GameObject buttonObj = Instantiate(BuyNoTimeButton, buttonSpawnPoint);
        buttonObj.GetComponent<ChestPopupButton>().chestShopPopupController = this;
        buttonObj.GetComponent<ChestPopupButton>().SetButtonValues(openPrice);
        buttonObj.GetComponent<Button>().onClick.AddListener(buttonAction);
        buttonObj.GetComponent<Button>().onClick.AddListener(OnBackAction);
    }

    /// <summary>
    /// This popup will instantiate a chest that its not available to buy because of time restriction
    /// </summary>
    public void InitializePopUp(List<LootBoxType> lootBoxTypes, UnityEngine.Events.UnityAction buttonAction, string unlockingTime)
    {
        if (lootBoxTypes.Count == 1)
        {
            ShowChestContent(lootBoxesManager.GetLootBoxType(lootBoxTypes[0]));
            SetChestImageAndShadow(true, lootBoxTypes[0]);
        }
        else
        {
            SetChestImageAndShadow(false);
            ShowBundleContent(lootBoxTypes);
        }

        GameObject buttonObj = Instantiate(UnlockButton, buttonSpawnPoint);
        buttonObj.GetComponent<ChestPopupButton>().chestShopPopupController = this;
        buttonObj.GetComponent<ChestPopupButton>().SetButtonValues(unlockingTime);
        buttonObj.GetComponent<Button>().onClick.AddListener(buttonAction);
        buttonObj.GetComponent<Button>().onClick.AddListener(OnBackAction);
    }

    /// <summary>
    /// This popup will instantiate a chest that its available to buy for a time restricted period
    /// </summary>
    /// <returns>Returns the instantiate button for later use</returns>
    public ChestPopupButton InitializePopUp(List<LootBoxType> lootBoxTypes, UnityEngine.Events.UnityAction buttonAction, int openPrice, string timeLeft)
    {
        if (lootBoxTypes.Count == 1)
        {
            ShowChestContent(lootBoxesManager.GetLootBoxType(lootBoxTypes[0]));
            SetChestImageAndShadow(true, lootBoxTypes[0]);
        }
        else
        {
            SetChestImageAndShadow(false);
            ShowBundleContent(lootBoxTypes);
        }

        GameObject buttonObj = Instantiate(BuyTimeButton, buttonSpawnPoint);
        buttonObj.GetComponent<ChestPopupButton>().chestShopPopupController = this;
        buttonObj.GetComponent<ChestPopupButton>().SetButtonValues(openPrice, timeLeft);
        buttonObj.GetComponent<Button>().onClick.AddListener(buttonAction);
        buttonObj.GetComponent<Button>().onClick.AddListener(OnBackAction);

        // Returned so the caller keeps a handle on the spawned button; the other overloads return
        // nothing.
        return buttonObj.GetComponent<ChestPopupButton>();
    }

    /// <summary>
    /// This method will switch the button to be the Open Button.
    /// </summary>
    public void SwitchButtonToOpen(UnityEngine.Events.UnityAction buttonAction)
    {
        // Unlike the initializers, this does not give the new button a chestShopPopupController
        // reference; the button runs the given action and then closes the popup.
        GameObject buttonObj = Instantiate(OpenButton, buttonSpawnPoint);
        buttonObj.GetComponent<Button>().onClick.AddListener(buttonAction);
        buttonObj.GetComponent<Button>().onClick.AddListener(OnBackAction);
    }

    /// <summary>
    /// This method will instantiate the correct chest and containsText to popup,
    /// based on how many boxes that chest will contain
    /// </summary>
    /// <param name="singleChest">if true will instantiate the correct single chest, of false will instantiate the master set</param>
    void SetChestImageAndShadow(bool singleChest, LootBoxType lootBoxType = LootBoxType.COMMON)
    {
        // The default COMMON argument is ignored for bundles; a single chest picks its prefab by
        // type, and any type other than COMMON, EPIC or LEGENDARY leaves chestSchema null.
        GameObject chestSchema = null;
        string key = "";
        if (singleChest)
        {
            key = "LootBoxPreview_Contains1";
            switch (lootBoxType)
            {
                case LootBoxType.COMMON:
                    chestSchema = commonBox;
                    break;
                case LootBoxType.EPIC:
                    chestSchema = epicBox;
                    break;
                case LootBoxType.LEGENDARY:
                    chestSchema = legendaryBox;
                    break;
                default:
                    break;
            }
        }
        else
        {
            key = "LootBoxPreview_Contains2";
            chestSchema = masterSet;
        }

        // The localized text follows the same single-or-bundle decision as the artwork, so the
        // label and the picture always match.
        containsText.text = languageController.GetStringWithNewLinesAndSpaces(key);
        Instantiate(chestSchema, boxSpawnPoint);
    }

    /// <summary>
    /// This method will show every item inside a chest
    /// </summary>
    void ShowChestContent(LootBoxInfo lootBoxInfo)
    {
        for (int i = 0; i < lootBoxInfo.itemsInfo.Count; i++)
        {
            // One tile per entry in itemsInfo, passing its type and value; an empty list creates
            // no tiles but still resets the scroll.
            itemTypeTile.CreateTile(lootBoxInfo.itemsInfo[i].itemType, tilesContentSpawnPoint, lootBoxInfo.itemsInfo[i].value);
        }

        SetLeftZeroPosition();
    }

    /// <summary>
    /// This method will show every chest inside the master set
    /// </summary>
    void ShowBundleContent(List<LootBoxType> lootBoxTypes)
    {
        for (int i = 0; i < lootBoxTypes.Count; i++)
        {
            chestTypeTile.CreateTile(lootBoxTypes[i], tilesContentSpawnPoint);
        }

        SetLeftZeroPosition();
    }

    void SetLeftZeroPosition()
    {
        // Setting horizontalNormalizedPosition to 0 scrolls the preview list to its left edge, so
        // the first tile is visible once the tiles are added.
        transform.FindDeepChild("UI_PreviewList").GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
    }

    #region Button methods

    public void OnBuyButtonClick(ChestOnSlot chestOnSlot, double timer, int slotId)
    {
        // The portion price depends on the remaining timer and is rounded up, so 12.2 becomes 13;
        // Money must reach it, so 13 coins against a price of 13 open the chest, and a ready chest
        // (price 0) opens with no coins.
        int price = Mathf.CeilToInt((float)lootBoxesManager.GetMoneyOpenPriceBoxOfTypePortion(chestOnSlot, timer));
        if (PlayerCurrency.Money >= price)
        {
            userPreferences.playerData.noFreeLootBoxMessageShown = false; //reset to false so new message will popup more than once, if all loot machines are consumed again

            LootBoxOpenStatus lootBoxOpenStatus = lootBoxesManager.ClickOnLootBoxToGetPrize(slotId, true, price);
            // Clearing first leaves exactly this slot's status queued for the opening scene.
            lootBoxesManager.lootBoxToOpen.Clear();
            lootBoxesManager.lootBoxToOpen.Add(lootBoxOpenStatus);

            MainMenuController.isOpenBox = true;
            // Both the queue and isOpenBox are set before the transition prefab is spawned from
            // Resources.
            Instantiate(Resources.Load("LootBoxes/MainMenuToOpeningCrateFadeOut"));
        }
        else
            UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.COIN);

        // The click sound plays on both the purchase path and the not-enough-coins path.
        Singleton<AudioController>.instance.Play("snd_button");
    }
    public void OnBuyButtonClick(ChestOnSlot chestOnSlot, int slotId)
    {
        // The full price for an unopened chest is rounded to the nearest integer rather than up,
        // so 12.4 costs 12 and 12.6 costs 13; Money must reach it, as above.
        int price = Mathf.RoundToInt(lootBoxesManager.GetMoneyOpenPriceBoxOfType(chestOnSlot));
        if (PlayerCurrency.Money >= price)
        {
            userPreferences.playerData.noFreeLootBoxMessageShown = false; //reset to false so new message will popup more than once, if all loot machines are consumed again

            LootBoxOpenStatus lootBoxOpenStatus = lootBoxesManager.ClickOnLootBoxToGetPrize(slotId, true, price);
            lootBoxesManager.lootBoxToOpen.Clear();
            lootBoxesManager.lootBoxToOpen.Add(lootBoxOpenStatus);

            MainMenuController.isOpenBox = true;
            Instantiate(Resources.Load("LootBoxes/MainMenuToOpeningCrateFadeOut"));
        }
        else
            UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.COIN);

        Singleton<AudioController>.instance.Play("snd_button");
    }

    /// <summary>
    /// Will store the LootBoxOpenStatus to open it in the open Chest Scene, as this information is read on the ChestOpenController,
    /// also that variables resets after opening a chest
    /// </summary>
    public void OnBuyButtonClick(List<LootBoxOpenStatus> lootBoxesOpenStatus, int price)
    {
        // Only a null list opens the coin panel; any non-null list, even an empty one, goes to the
        // opening transition.
        if (lootBoxesOpenStatus != null)
        {
            foreach (LootBoxOpenStatus lootBoxOpenStatus in lootBoxesOpenStatus)
            {
                // Statuses are appended without clearing lootBoxToOpen first, unlike in the
                // single-slot handlers, so any entries already queued stay.
                Singleton<LootBoxesManager>.instance.lootBoxToOpen.Add(lootBoxOpenStatus);
            }

            MainMenuController.isOpenBox = true;
            Instantiate(Resources.Load("LootBoxes/MainMenuToOpeningCrateFadeOut"));
        }
        else
            UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.COIN);

        Singleton<AudioController>.instance.Play("snd_button");
    }
    #endregion
}
