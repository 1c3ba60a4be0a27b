/*
 * Drives one loot box slot in the chest equipment screen. A chest is spawned from the saved
 * inventory record, and the slot then picks one of several states: ready, unlock by time, unlock
 * with money, or counting down. Each state shows its own label and indicator images. While
 * counting down, the slot registers with GlobalTimer, which calls TimeElapsed with every frame's
 * unscaled delta and with any correction after a server time resync. When the countdown passes
 * zero, the slot asks LootBoxesManager for fresh server time before it switches to ready. Touches
 * open a preview popup whose action depends on the current state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// CheckIfChestIsReadyToOpen, OnUnlockButtonClick and TimeElapsed fetch this component to show
/// network error popups, so it must be present.
/// </summary>
[RequireComponent(typeof(ConnectionProblemManager))]
public class LootBoxSlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, ITimeElapsed
{
    [HideInInspector] public State state = State.Empty;

    public int slotId;
    public Transform chestSpawnPoint;
    
    [Space(10)] public UI_LootboxSlotUsageIndicator bottomIndicator;
    public UI_LootboxSlotUsageIndicator lockerIndicator1;
    public UI_LootboxSlotUsageIndicator lockerIndicator2;
    
    [Space(10)] public UI_ReadyToOpenIndicator readyToOpenIndicator;
    public UI_LootboxUnlockTimer lootboxUnlockTimer;
    public UI_UnlockLootboxSlotMoney unlockLootboxSlotMoney;
    public UI_UnlockLootboxSlotTime unlockLootboxSlotTime;
    
    [Header("Prefabs")]
    [Space(20)] public GameObject prefabLootBoxPreview;
    public GameObject prefabCommonChest, prefabEpicChest, prefabLegendaryChest;

    /// <summary>
    /// Step in seconds by which lastTimer is rounded up. The money price shown while counting
    /// therefore changes only once per step, not every frame.
    /// </summary>
    public float updatePriceFrequencyInSeconds = 60;

    private ChestOnSlot chestOnSlot = null;
    private UI_LootboxEquipment chestEquipmentController = null;
    
    /// <summary>
    /// Seconds left until the chest unlocks; reduced by each TimeElapsed call.
    /// </summary>
    private float timer;
    /// <summary>
    /// Remaining time rounded up to a multiple of updatePriceFrequencyInSeconds and capped at the
    /// full unlock time; used as the basis for the money price.
    /// </summary>
    private float lastTimer;

    /// <summary>
    /// Set on pointer down and cleared on exit, so a press only counts if the pointer is released
    /// without leaving the slot.
    /// </summary>
    private bool isPressed = false;
    
    /// <summary>
    /// Set only when a money popup is opened while the countdown runs; TimeElapsed then keeps its
    /// price and time text current.
    /// </summary>
    private ChestPopupButton chestPopupButton = null;

    private UserPreferences userPreferences;

    /// <summary>
    /// Empty ignores presses. CountingTime and ToOpenWithMoney both open the money popup.
    /// ToOpenWithTime offers to start the timer, and ReadyToOpen opens the chest.
    /// </summary>
    public enum State
    {
        Empty,
        ReadyToOpen,
        ToOpenWithTime,
        ToOpenWithMoney,
        CountingTime
    }
    
    /// <summary>
    /// Must be assigned before AddChestToSlot runs, because that method hands this record to the
    /// spawned chest.
    /// </summary>
    private LootBoxInInventory lootBoxInInventory = null;

    private void Awake()
    {
        GlobalTimer globalTimer = GlobalTimer.instance;
        LootBoxesManager lootBoxesManager = LootBoxesManager.instance;
        userPreferences = UserPreferences.instance;

        DefineConnections();
    }

    private void OnEnable()
    {
    }

    private void DefineConnections()
    {
        chestEquipmentController = FindObjectOfType<UI_LootboxEquipment>();
    }

    /// <summary>
    /// Pulls the saved record for this slot. The chestOnSlot null check means a repeated call never
    /// spawns a second chest. A chest that has not yet fallen on the log is treated as newly
    /// acquired.
    /// </summary>
    public void GetChestOnSlot()
    {
        LootBoxInInventory chest = LootBoxesManager.instance.GetLootBoxInInventoryAtSlotId(slotId);
        lootBoxInInventory = chest;
        if (chest != null && chestOnSlot == null)
        {
            AddChestToSlot(chest.lootBoxType, !chest.chestHaveFallenOnLog);
            DecideOnSlotState(chest);
        }
    }

    /// <summary>
    /// Chooses the state from local data only. Unlike DecideOnSlotState, it never asks the server
    /// whether a running timer has finished.
    /// </summary>
    public void UpdateSlotState(LootBoxInInventory chest)
    {
        if (chest.isClickedOnLootBoxToStartTimer)
        {
            if (chest.isReadyToOpen)
            {
                SetSlotAsReadyToOpen();
            }
            else
            {
                SetSlotAsCountingTime();
            }
        }
        else if (LootBoxesManager.instance.CanClickOnLootBoxToStartTimerToOpenLootBox())
        {
            SetSlotAsOpenWithTime();
        }
        else
        {
            SetSlotAsOpenWithMoney();
        }
    }

    /// <summary>
    /// When a timer was started but the record is not flagged ready, the choice is deferred to a
    /// server time request. Otherwise the state comes straight from the record and from whether a
    /// timer may be started.
    /// </summary>
    public void DecideOnSlotState(LootBoxInInventory chest)
    {
        if (chest.isClickedOnLootBoxToStartTimer)
        {
            if (chest.isReadyToOpen)
            {
                SetSlotAsReadyToOpen();
            }
            else
            {
                CheckIfChestIsReadyToOpen(chest);
            }
        }
        else if (LootBoxesManager.instance.CanClickOnLootBoxToStartTimerToOpenLootBox())
        {
            SetSlotAsOpenWithTime();
        }
        else
        {
            SetSlotAsOpenWithMoney();
        }
    }

    /// <summary>
    /// The request is sent with slotId -1. After the server answers, the slot is re-evaluated
    /// through its own slotId field rather than the callback's index.
    /// </summary>
    private void CheckIfChestIsReadyToOpen(LootBoxInInventory chest)
    {
        LootBoxesManager.instance.SendRequestTime
        (
            (int slotIndex) =>
            {
                bool canOpenLootBoxNow = LootBoxesManager.instance.CanOpenLootBoxToGetPrize(slotId);
                if (canOpenLootBoxNow)
                {
                    SetSlotAsReadyToOpen();
                }
                else
                {
                    SetSlotAsCountingTime();
                }
                
                 // Refreshes the equipment slots after the state change without issuing another
                 // network request.
                 chestEquipmentController.UpdateSlotsWithoutNetworkServer();
            },
            (int slotIndex, HttpResponseResult responseResult) =>
            {
                GetComponent<ConnectionProblemManager>().CreateConnectionProblemPopUp(responseResult, OnNetworkError);
            },
            slotId: -1
        );
    }

    /// <summary>
    /// Only COMMON, EPIC and LEGENDARY map to a prefab. The spawned chest receives this controller
    /// and the inventory record.
    /// </summary>
    public void AddChestToSlot(LootBoxType chestType, bool isChestNewlyAcquired)
    {
        GameObject chest = null;
        
        switch (chestType)
        {
            case LootBoxType.COMMON:
                chest = prefabCommonChest;
                break;
            case LootBoxType.EPIC:
                chest = prefabEpicChest;
                break;
            case LootBoxType.LEGENDARY:
                chest = prefabLegendaryChest;
                break;
            default:
                break;
        }

        GameObject lootBoxOnSlot = GameObject.Instantiate(chest, chestSpawnPoint);
        chestOnSlot = lootBoxOnSlot.GetComponent<ChestOnSlot>();
        chestOnSlot.SetLootBoxSlotController(this);
        chestOnSlot.SetLootBoxInInventoryData(lootBoxInInventory);
        
        // A new chest starts fully transparent, and its labels are hidden until the falling
        // animation queued on the equipment controller plays. A chest already in place simply
        // fades in.
        if (isChestNewlyAcquired == true)
        {
            chestEquipmentController.AddFallingAnimationToList(chestOnSlot);
            chestOnSlot.SetChestAlpha(0f);
            SetSlotLabelAlpha(0f);
        }
        else
        {
            chestOnSlot.StartFadeInChest();
        }
            
    }

    public void OnSlotPressed() 
    {
        switch (state)
        {
            case State.Empty:
                break;
            case State.ReadyToOpen:
                OpenReadyLootBox();
                break;
            case State.ToOpenWithTime:
                OpenLootBoxWithTime();
                break;
            case State.ToOpenWithMoney:
                OpenLootBoxWithMoney();
                break;
            // Pressing during the countdown opens the money option, so the remaining wait can be
            // paid off.
            case State.CountingTime:
                OpenLootBoxWithMoney();
                break;
        }
    }

    /// <summary>
    /// Asks the manager to start this slot's unlock timer. On success, the slot switches to
    /// counting down and the other slots are refreshed, since this can change whether they may
    /// start a timer.
    /// </summary>
    public void OnUnlockButtonClick()
    {
        LootBoxesManager.instance.ClickOnLootBoxToStartTimerToOpenLootBox
        (
            this.slotId,
            (int slotId) =>
            {
                ResetLabel();
                SetSlotAsCountingTime();
                chestEquipmentController.UpdateSlots();

                float timeToOpenBoxOfType = (float)LootBoxesManager.instance.GetTimeToOpenBoxOfType(chestOnSlot);
                int roundTime = Mathf.RoundToInt(timeToOpenBoxOfType);
            },
            (int slotId, HttpResponseResult responseResult) =>
            {
                GetComponent<ConnectionProblemManager>().CreateConnectionProblemPopUp(responseResult, OnNetworkError);
            }
        );
    }

    /// <summary>
    /// The buy action receives lastTimer, the rounded remaining time.
    /// </summary>
    private void OpenReadyLootBox()
    {
        AudioController.instance.Play("snd_button");
        GameObject popUpObject = Instantiate(prefabLootBoxPreview);
        List<LootBoxType> boxTypes = new List<LootBoxType>() { chestOnSlot.lootBoxType };
        popUpObject.GetComponent<ChestShopPopupController>().InitializePopUp(boxTypes, () =>
        {
            popUpObject.GetComponent<ChestShopPopupController>().OnBuyButtonClick(chestOnSlot, lastTimer, slotId);
        });
    }

    private void OpenLootBoxWithTime()
    {
        AudioController.instance.Play("snd_button");
        GameObject popUpObject = Instantiate(prefabLootBoxPreview);
        List<LootBoxType> boxTypes = new List<LootBoxType>() { chestOnSlot.lootBoxType };
        popUpObject.GetComponent<ChestShopPopupController>().InitializePopUp(boxTypes, OnUnlockButtonClick, unlockLootboxSlotTime.Time);
    }

    private void OpenLootBoxWithMoney() 
    {
        AudioController.instance.Play("snd_button");
        GameObject popUpObject = Instantiate(prefabLootBoxPreview);

        // An active countdown label means the timer is running. In that case the popup receives
        // the current price and remaining time, and its button is kept so TimeElapsed can update
        // it. Otherwise the full price is shown once.
        if (lootboxUnlockTimer.isActiveAndEnabled == true)
        {
            List<LootBoxType> boxTypes = new List<LootBoxType>() { chestOnSlot.lootBoxType };
            chestPopupButton = popUpObject.GetComponent<ChestShopPopupController>().InitializePopUp(boxTypes, () =>
            {
                OpenTimedBox(popUpObject, chestOnSlot, slotId);
            }, LootBoxesManager.instance.GetMoneyOpenPriceBoxOfType(chestOnSlot), lootboxUnlockTimer.GetFormatedTime());
        }
        else
        {
            List<LootBoxType> boxTypes = new List<LootBoxType>() { chestOnSlot.lootBoxType };
            popUpObject.GetComponent<ChestShopPopupController>().InitializePopUp(boxTypes, () =>
            {
                popUpObject.GetComponent<ChestShopPopupController>().OnBuyButtonClick(chestOnSlot, slotId);
            }, LootBoxesManager.instance.GetMoneyOpenPriceBoxOfType(chestOnSlot));
        }
    }

    private void OpenTimedBox(GameObject popUpObject, ChestOnSlot chest, int slotId)
    {
        popUpObject.GetComponent<ChestShopPopupController>().OnBuyButtonClick(chestOnSlot, lootboxUnlockTimer.Time, slotId);
    }

    /// <summary>
    /// Called by GlobalTimer with each frame's unscaled delta, or with a positive or negative
    /// correction after a server resync.
    /// </summary>
    public void TimeElapsed(double seconds)
    {
        timer = timer - (float)seconds;

        // With a step of 60 and 125 s left, 125/60 is 2.08, which rounds up to 3, giving 180. The
        // price portion therefore stays constant within each minute.
        lastTimer = Mathf.Ceil(timer / updatePriceFrequencyInSeconds) * updatePriceFrequencyInSeconds;
        float totalTime = (float) LootBoxesManager.instance.GetTimeToOpenBoxOfType(chestOnSlot);

        if (lastTimer > totalTime)
        {
            lastTimer = totalTime;
        }

        // At expiry the slot stops receiving ticks and waits for server time before trusting that
        // the chest can open. If the server still says no, SetSlotAsCountingTime recomputes the
        // remaining time and registers again.
        if (timer < 0)
        {
            GlobalTimer.instance.UnregisterTimer(this);
            timer = 0;

            LootBoxesManager.instance.SendRequestTime
            (
                (int slotIndex) =>
                {
                    bool canOpenLootBoxNow = LootBoxesManager.instance.CanOpenLootBoxToGetPrize(slotId);
                    if (canOpenLootBoxNow == true)
                    {
                        // An open money popup is switched to an open button instead of being
                        // closed.
                        if (chestPopupButton != null)
                        {
                            chestPopupButton.OnSwitchButtonToOpen(() =>
                            {
                                chestPopupButton.chestShopPopupController.GetComponent<ChestShopPopupController>().OnBuyButtonClick(chestOnSlot, timer, slotId);
                            });
                        }
                        SetSlotAsReadyToOpen();

                        chestEquipmentController.UpdateSlots();
                        SetReadyToOpenIndicatorAlpha(1);
                    }
                    else
                    {
                        SetSlotAsCountingTime();
                    }

                },
                (int slotIndex, HttpResponseResult responseResult) =>
                {
                    GetComponent<ConnectionProblemManager>().CreateConnectionProblemPopUp(responseResult, OnNetworkError);
                },
                slotId: -1
            );
        }

        if (lootboxUnlockTimer.isActiveAndEnabled == true)
        {
            lootboxUnlockTimer.Time = (int)timer;
        }

        // Keeps an open money popup in step with the countdown. The price is recomputed from
        // lastTimer, so it changes once per update step.
        if (chestPopupButton != null)
        {
            chestPopupButton.SetButtonValues((int)LootBoxesManager.instance.GetMoneyOpenPriceBoxOfTypePortion(chestOnSlot, lastTimer), lootboxUnlockTimer.GetFormatedTime());
        }
    }

    private void SetSlotAsOpenWithTime()
    {
        ResetLabel();
        state = State.ToOpenWithTime;
        unlockLootboxSlotTime.gameObject.SetActive(true);
        unlockLootboxSlotTime.Title = LanguageController.instance.GetStringWithNewLinesAndSpaces("ChestsEquipment_Label_UnlockChest");
        unlockLootboxSlotTime.Time = StringFormater.FormatSeconds((int)LootBoxesManager.instance.GetTimeToOpenBoxOfType(chestOnSlot));
        SetIndicatorState(state);
    }

    private void SetSlotAsOpenWithMoney()
    {
        ResetLabel();
        state = State.ToOpenWithMoney;
        unlockLootboxSlotMoney.gameObject.SetActive(true);
        unlockLootboxSlotMoney.Title = LanguageController.instance.GetStringWithNewLinesAndSpaces("ChestsEquipment_Label_UnlockChest");
        unlockLootboxSlotMoney.Price = LootBoxesManager.instance.GetMoneyOpenPriceBoxOfType(chestOnSlot);
        SetIndicatorState(state);
    }

    /// <summary>
    /// The remaining time is the full unlock time minus the seconds already spent on this box. With
    /// 3600 total and 1000 spent, the timer starts at 2600. GetSecondsOnLootBox must return a
    /// value, because .Value is read directly. RegisterTimer refuses duplicates, so a repeated call
    /// does not double the countdown speed.
    /// </summary>
    private void SetSlotAsCountingTime()
    {
        ResetLabel();
        state = State.CountingTime;
        lootboxUnlockTimer.gameObject.SetActive(true);
        lootboxUnlockTimer.Title = LanguageController.instance.GetStringWithNewLinesAndSpaces("ChestsEquipment_Label_UnlockChest");
        timer = (float)LootBoxesManager.instance.GetTimeToOpenBoxOfType(chestOnSlot);
        lootboxUnlockTimer.SetInitialTime((int)timer);
        timer -= (float)LootBoxesManager.instance.GetSecondsOnLootBox(slotId).Value;
        lootboxUnlockTimer.Time = (int)timer;
        GlobalTimer.instance.RegisterTimer(this);
        SetIndicatorState(state);
    }

    private void SetSlotAsReadyToOpen()
    {
        // The guard prevents a second call from restarting the indicator animation. The indicator
        // starts transparent, and the expiry path in TimeElapsed raises its alpha afterwards.
        if (state != State.ReadyToOpen)
        {
            ResetLabel();
            state = State.ReadyToOpen;
            readyToOpenIndicator.gameObject.SetActive(true);
            SetReadyToOpenIndicatorAlpha(0);
            readyToOpenIndicator.PlayAnimation();
            SetIndicatorState(state);
        }
    }

    private void ResetLabel()
    {
        readyToOpenIndicator.gameObject.SetActive(false);
        lootboxUnlockTimer.gameObject.SetActive(false);
        unlockLootboxSlotMoney.gameObject.SetActive(false);
        unlockLootboxSlotTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the alpha of the lootboxes equipment slots texts.
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    public void SetSlotLabelAlpha(float alpha)
    {
        lootboxUnlockTimer.SetAlpha(alpha);
        unlockLootboxSlotMoney.SetAlpha(alpha);
        unlockLootboxSlotTime.SetAlpha(alpha);
    }

    /// <summary>
    /// Sets the alpha of the ready to open indicator
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    public void SetReadyToOpenIndicatorAlpha(float alpha)
    {
        readyToOpenIndicator.SetAlpha(alpha);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        ChangeClickSprite(true);
    }

    /// <summary>
    /// The action fires on release, and only if the press began on this slot and the pointer never
    /// left it.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPressed == true)
        {
            isPressed = false;
            OnSlotPressed();
            ChangeClickSprite(false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPressed = false;
        ChangeClickSprite(false);
    }

    /// <summary>
    /// Only the label for the current state gets the pressed look.
    /// </summary>
    private void ChangeClickSprite(bool active)
    {
        switch (state)
        {
            case State.Empty:
                break;
            case State.ReadyToOpen:
                readyToOpenIndicator.OnClickChangeSprite(active);
                break;
            case State.ToOpenWithMoney:
                unlockLootboxSlotMoney.OnClickChangeSprite(active);
                break;
            case State.ToOpenWithTime:
                unlockLootboxSlotTime.OnClickChangeSprite(active);
                break;
            case State.CountingTime:
                lootboxUnlockTimer.OnClickChangeSprite(active);
                break;
            default:
                break;
        }
    }

    public void OnDestroy()
    {
        // Unregistering is skipped when no GlobalTimer instance exists.
        if (GlobalTimer.instance != null)
        {
            GlobalTimer.instance.UnregisterTimer(this);
        }
    }

    /// <summary>
    /// Each indicator is optional; null ones are skipped.
    /// </summary>
    public void SetIndicatorState(State state)
    {
        if (bottomIndicator != null)
        {
            bottomIndicator.SetImage(state);
        }
        if (lockerIndicator1 != null)
        {
            lockerIndicator1.SetImage(state);
        }
        if (lockerIndicator2 != null)
        {
            lockerIndicator2.SetImage(state);
        }
    }

    /// <summary>
    /// Callback from the connection problem popup. It sends the player through the main menu's
    /// career button handler with true.
    /// </summary>
    private void OnNetworkError()
    {
        MainMenuController mainMenuController = FindObjectOfType<MainMenuController>();
        mainMenuController.CareerButtonPressed(true);
    }
}
