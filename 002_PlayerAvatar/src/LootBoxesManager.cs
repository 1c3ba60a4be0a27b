/*
 * Singleton that runs the player's loot box inventory. It loads box settings on Awake, places
 * boxes into numbered slots, times their opening against server time and hands out prizes through
 * LootBoxPrizeManager. Inventory state lives in the saved player data, and changes are saved as
 * they are made. Starting or refreshing a timer sends one GetServerTime request at a time. The
 * reply, matched to the stored slot id, stamps the start time and latest server time on the box,
 * and elapsed time is their difference. Boxes can also be bought into the inventory, or bought and
 * opened at once, singly or as a bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LootBoxesManager : Singleton<LootBoxesManager>, INetworkReciver
{
	private List<LootBoxInfo> lootBoxesInfo = new List<LootBoxInfo>();
	/// <summary>
	/// Slots 1 to 4 exist for everyone; VIP players also get slot 0, added by
	/// CheckIfLordAndAddSlot.
	/// </summary>
	private List<int> slotsId = new List<int>() {1, 2, 3, 4};
	private int clickedSlotId = -1;

	private UserPreferences userPreferences;
	private SkinsManager skinsManager;

	private LootBoxPrizeManager lootBoxPrizeManager;
	
	/// <summary>
	/// True while a server-time request is outstanding. It blocks new requests and is cleared when
	/// the reply arrives.
	/// </summary>
	private bool sendWebRequest;
	private UnityAction<int, HttpResponseResult> onClickServerError;
	private UnityAction<int> onClickServerSucess;
	
	private const int lordSlotId = 0;

	public List<LootBoxOpenStatus> lootBoxToOpen;
	
	/// <summary>
	/// Order matters here: preferences must be fetched before the VIP slot check reads them, and
	/// box settings are loaded before any draw or timing call.
	/// </summary>
	private void Awake()
	{
		userPreferences = Singleton<UserPreferences>.instance;
		skinsManager = Singleton<SkinsManager>.instance;

		CheckIfLordAndAddSlot();
		
		LootBoxesLoader lootBoxesLoader = new LootBoxesLoader(skinsManager);
		lootBoxesInfo = lootBoxesLoader.LoadInfoAboutBoxes();

		lootBoxPrizeManager = new LootBoxPrizeManager(userPreferences, skinsManager);
		
		lootBoxToOpen = new List<LootBoxOpenStatus>();
	}

	/// <summary>
	/// Can be called again after VIP status changes. Slot 0 is added at most once, and sorting puts
	/// it first so GetFreeSlotId fills it before slots 1 to 4.
	/// </summary>
	public void CheckIfLordAndAddSlot()
	{
		if (userPreferences.playerData.vip)
		{
			bool doesExist = false;
			for (int i = 0; i < slotsId.Count; i++)
			{
				if (slotsId[i] == lordSlotId)
				{
					doesExist = true;
					break;
				}
			}

			if (!doesExist)
			{
				slotsId.Add(lordSlotId);
			}
		}
		
		slotsId.Sort();
	}
	
	public LootBoxInfo GetLootBoxType(LootBoxType type)
	{
		for (int i = 0; i < lootBoxesInfo.Count; i++)
		{
			if (lootBoxesInfo[i].lootBoxType == type)
			{
				return lootBoxesInfo[i];
			}
		}
		
		return null;
	}
	
	public bool? AddPrizeToPlayer(ItemInfo item, ref int? skinId)
	{
		return lootBoxPrizeManager.AddPrizeToPlayer(item, ref skinId);
	}

	public ItemInfo GetRandomItemInLootBox(LootBoxType type)
	{
		// Random.Range with int arguments excludes its upper bound, so this draws 0 to 10000
		// inclusive, matching the 10000 total of drop chances.
		int maxChance = 10000 + 1; // + 1 inclusive last
		int randomValue = UnityEngine.Random.Range(0, maxChance);

		return GetLootBoxType(type).GetRandomItemInLootBox(randomValue);
	}
	
	/// <summary>
	/// Checks capacity first, then takes the lowest free slot; the new box is recorded at that slot
	/// and saved.
	/// </summary>
	public bool AddLootBoxToInventory(LootBoxType lootBoxType)
	{
		if (!CanAddLootBoxToInventory())
		{
			return false;
		}

		int freeSlotId = GetFreeSlotId();

		if (freeSlotId == -1)
		{
			return false;
		}
		
		LootBoxInInventory lootBoxInInventory  = new LootBoxInInventory(
			freeSlotId,
			lootBoxType
		);

		userPreferences.playerData.lootBoxesInInventory.lootBoxes.Add(lootBoxInInventory);
		userPreferences.Save();

		return true;
	}

	/// <summary>
	/// Returns the first slot id, in sorted order, that no stored box occupies, or -1 when all are
	/// taken.
	/// </summary>
	private int GetFreeSlotId()
	{
		List<LootBoxInInventory> lootBoxesInInventory = userPreferences.playerData.lootBoxesInInventory.lootBoxes;
		for (int i = 0; i < slotsId.Count; i++)
		{
			bool doesExist = false;
			for (int j = 0; j < lootBoxesInInventory.Count; j++)
			{
				if (slotsId[i] == lootBoxesInInventory[j].slotId)
				{
					doesExist = true;
					break;
				}
			}
			
			if (!doesExist)
			{
				return slotsId[i];
			}
		}

		return -1;
	}

	/// <summary>
	/// The inventory is full when the stored box count reaches the number of slots; a VIP with slot
	/// 0 has five.
	/// </summary>
	public bool CanAddLootBoxToInventory()
	{
		if (userPreferences.playerData.lootBoxesInInventory.lootBoxes.Count >= slotsId.Count)
		{
			return false;
		}

		return true;
	}
		
	private bool RemoveLootBoxFromInventory(int slotId)
	{
		LootBoxInInventory lootBoxInInventory = FindLootBoxAtSlot(slotId);
		
		if (lootBoxInInventory == null)
		{
			return false;
		}

		userPreferences.playerData.lootBoxesInInventory.lootBoxes.Remove(lootBoxInInventory);
		userPreferences.Save();
		
		return true;
	}
	
	/// <summary>
	/// Ids outside the slot list, such as -1, are rejected before the saved boxes are searched.
	/// </summary>
	private LootBoxInInventory FindLootBoxAtSlot(int slotId)
	{
		if (!IsIntInListExists(slotId))
		{
			return null;
		}
		
		List<LootBoxInInventory> lootBoxInInventories = userPreferences.playerData.lootBoxesInInventory.lootBoxes;
		for (int i = 0; i < lootBoxInInventories.Count; i++)
		{
			if (lootBoxInInventories[i].slotId == slotId)
			{
				return lootBoxInInventories[i];
			}
		}

		return null;
	}

	public int GetLootBoxesInInventoryCount()
	{
		return userPreferences.playerData.lootBoxesInInventory.lootBoxes.Count;
	}
	
	private bool IsIntInListExists(int slotId)
	{
		for (int i = 0; i < slotsId.Count; i++)
		{
			if (slotsId[i] == slotId)
			{
				return true;
			}
		}

		return false;
	}

	public LootBoxInInventory GetLootBoxInInventoryAtSlotId(int slotId)
	{
		LootBoxInInventory lootBoxInInventory = FindLootBoxAtSlot(slotId);
		
		if (FindLootBoxAtSlot(slotId) == null)
		{
			return null;
		}

		return lootBoxInInventory;
	}
	
	/// <summary>
	/// Only one box may have a running timer that is not yet ready; while one does, no other timer
	/// can be started.
	/// </summary>
	public bool CanClickOnLootBoxToStartTimerToOpenLootBox()
	{
		List<LootBoxInInventory> lootBoxInInventories = userPreferences.playerData.lootBoxesInInventory.lootBoxes;
		for (int i = 0; i < lootBoxInInventories.Count; i++)
		{
			if (lootBoxInInventories[i].isClickedOnLootBoxToStartTimer && !lootBoxInInventories[i].isReadyToOpen)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true once the request is sent. The timer itself starts only when the server reply
	/// reaches OnMessageReceived, which then calls the success or error callback with the slot id.
	/// </summary>
	public bool ClickOnLootBoxToStartTimerToOpenLootBox(int slotId, UnityAction<int> onClickServerSucess, UnityAction<int, HttpResponseResult> onClickServerError)
	{
		if (FindLootBoxAtSlot(slotId) == null)
		{
			return false;
		}

		if (!CanClickOnLootBoxToStartTimerToOpenLootBox())
		{
			return false;
		}

		if (sendWebRequest)
		{
			return false;
		}
		
		SendRequestTime(onClickServerSucess, onClickServerError, slotId);
		return true;
	}
	
	/// <summary>
	/// Readiness is checked against the elapsed time from the last server reply, so a box becomes
	/// ready only after that time is refreshed. Once the time is reached, isReadyToOpen is saved
	/// and later checks return true at once.
	/// </summary>
	public bool CanOpenLootBoxToGetPrize(int slotId)
	{
		LootBoxInInventory lootBoxInInventory = FindLootBoxAtSlot(slotId);

		if (lootBoxInInventory == null)
		{
			return false;
		}

		if (lootBoxInInventory.isReadyToOpen)
		{
			return true;
		}

		double? secondsOnLootBox = GetSecondsOnLootBox(slotId);

		if (secondsOnLootBox == null)
		{
			return false;
		}

		// After the timer starts, the count stored on the box is used; before that, the current
		// per-type count of openings applies.
		uint howManyTimesOpened = 0;

		if (lootBoxInInventory.isClickedOnLootBoxToStartTimer)
		{
			howManyTimesOpened = lootBoxInInventory.lootBoxesOpenedCount;
		}
		else
		{
			howManyTimesOpened = userPreferences.playerData.howManyTimesOpenedLootBoxTypes.GetHowManyTimesOpened(lootBoxInInventory.lootBoxType);
		}

		if (secondsOnLootBox >= GetLootBoxType(lootBoxInInventory.lootBoxType).GetTimeToOpenBox(howManyTimesOpened))
		{
			lootBoxInInventory.isReadyToOpen = true;
			userPreferences.Save();
			
			return true;
		}

		return false;
	}

	public double GetTimeToOpenBoxOfType(ChestOnSlot chestOnSlot)
	{
		LootBoxInInventory lootBoxInInventory = chestOnSlot.LootBoxInInventory;
		
		uint howManyTimesOpened = 0;
		if (lootBoxInInventory.isClickedOnLootBoxToStartTimer)
		{
			howManyTimesOpened = lootBoxInInventory.lootBoxesOpenedCount;
		}
		else
		{
			howManyTimesOpened = userPreferences.playerData.howManyTimesOpenedLootBoxTypes.GetHowManyTimesOpened(lootBoxInInventory.lootBoxType);
		}
		
		return GetLootBoxType(chestOnSlot.lootBoxType).GetTimeToOpenBox(howManyTimesOpened);
	}
	
	public int GetMoneyOpenPriceBoxOfType(ChestOnSlot chestOnSlot)
	{
		LootBoxInInventory lootBoxInInventory = chestOnSlot.LootBoxInInventory;
		
		uint howManyTimesOpened = 0;
		if (lootBoxInInventory.isClickedOnLootBoxToStartTimer)
		{
			howManyTimesOpened = lootBoxInInventory.lootBoxesOpenedCount;
		}
		else
		{
			howManyTimesOpened = userPreferences.playerData.howManyTimesOpenedLootBoxTypes.GetHowManyTimesOpened(lootBoxInInventory.lootBoxType);
		}
		
		return GetLootBoxType(chestOnSlot.lootBoxType).GetMoneyOpenPrice(howManyTimesOpened);
	}

	/// <summary>
	/// The price scales linearly with the given time, e.g. 1800 of 3600 seconds at a full price of
	/// 100 gives 50.
	/// </summary>
	public double GetMoneyOpenPriceBoxOfTypePortion(ChestOnSlot chestOnSlot, double currentTime)
	{
		double maxTime = GetTimeToOpenBoxOfType(chestOnSlot);
		int maxPrice = GetMoneyOpenPriceBoxOfType(chestOnSlot);

		return currentTime * maxPrice / maxTime;
	}
	
	public double? GetSecondsOnLootBox(int slotId)
	{
		LootBoxInInventory lootBoxInInventory = FindLootBoxAtSlot(slotId);

		if (lootBoxInInventory == null)
		{
			return null;
		}
		
		if (!lootBoxInInventory.isClickedOnLootBoxToStartTimer)
		{
			return null;
		}

		// Elapsed time is the last known server time minus the start time, so it advances only
		// when a server reply updates lastKnownServerTime.
		DateTime cachedDateTimeStartClickOnLootBox = DateTime.Parse(lootBoxInInventory.dateTimeStartClickOnLootBox);
		TimeSpan currentTimeLootBoxOpen = DateTime.Parse(lootBoxInInventory.lastKnownServerTime) - cachedDateTimeStartClickOnLootBox;

		return currentTimeLootBoxOpen.TotalSeconds;
	}

	/// <summary>
	/// openFaster skips the readiness check, and money is the amount charged, 0 by default. The box
	/// is removed before the prize is drawn and granted. The per-type open counter then goes up by
	/// one, which moves later boxes of that type into later ranges.
	/// </summary>
	public LootBoxOpenStatus ClickOnLootBoxToGetPrize(int slotId, bool openFaster = false, int money = 0)
	{
		LootBoxInInventory lootBoxInInventory = FindLootBoxAtSlot(slotId);

		if (lootBoxInInventory == null)
		{
			return null;
		}
		
		if (!CanOpenLootBoxToGetPrize(slotId) && !openFaster)
		{
			return null;
		}

		RemoveLootBoxFromInventory(slotId);
		
		ItemInfo randomPrizeInLootBox = GetRandomItemInLootBox(lootBoxInInventory.lootBoxType);
		
		int? skinId = null;
		bool? grantItem = AddPrizeToPlayer(randomPrizeInLootBox, ref skinId);
		
		userPreferences.playerData.howManyTimesOpenedLootBoxTypes.AddOpenedTimesCounter(lootBoxInInventory.lootBoxType, 1);

		PlayerCurrency.ConsumeMoney(money);
		
		userPreferences.Save();
		
		return new LootBoxOpenStatus(lootBoxInInventory.lootBoxType, randomPrizeInLootBox, grantItem, skinId);
	}

	/// <summary>
	/// Money is taken only when a slot is free and the player can afford the buy price.
	/// </summary>
	public bool BuyLootBoxTypeAndAddToInventory(LootBoxType type)
	{
		if (!CanAddLootBoxToInventory())
		{
			return false;
		}
		
		LootBoxInfo lootBoxInfo = GetLootBoxType(type);
		
		if (PlayerCurrency.Money >= lootBoxInfo.moneyBuyPrice)
		{
			PlayerCurrency.ConsumeMoney(lootBoxInfo.moneyBuyPrice);
			AddLootBoxToInventory(type);

			userPreferences.Save();
			
			CustomAnalytics.AnalyticsController.OnChestBuy(lootBoxInfo.lootBoxType);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Charges the buy price and grants a prize without using an inventory slot; it does not raise
	/// the per-type open counter.
	/// </summary>
	public LootBoxOpenStatus BuyLootBoxTypeAndOpenIt(LootBoxType type)
	{
		LootBoxInfo lootBoxInfo = GetLootBoxType(type);
		
		if (PlayerCurrency.Money >= lootBoxInfo.moneyBuyPrice)
		{
			PlayerCurrency.ConsumeMoney(lootBoxInfo.moneyBuyPrice);
			
			ItemInfo randomPrizeInLootBox = GetRandomItemInLootBox(lootBoxInfo.lootBoxType);
			
			int? skinId = null;
			bool? grantItem = AddPrizeToPlayer(randomPrizeInLootBox, ref skinId);
			
			userPreferences.Save();

			return new LootBoxOpenStatus(type, randomPrizeInLootBox, grantItem, skinId);
		}

		return null;
	}
	
	/// <summary>
	/// money is charged once for the whole bundle, not per box. Each type gets its own draw and
	/// analytics event, and the statuses keep the order of types.
	/// </summary>
	public List<LootBoxOpenStatus> BuyBundleLootBoxesAndOpenIt(List<LootBoxType> types, int money)
	{
		if (PlayerCurrency.Money >= money)
		{
			List<LootBoxOpenStatus> lootBoxOpenStatuses = new List<LootBoxOpenStatus>();
			
			PlayerCurrency.ConsumeMoney(money);

			for (int i = 0; i < types.Count; i++)
			{
				ItemInfo randomPrizeInLootBox = GetRandomItemInLootBox(types[i]);

				int? skinId = null;
				bool? grantItem = AddPrizeToPlayer(randomPrizeInLootBox, ref skinId);

				LootBoxOpenStatus lootBoxOpenStatus = new LootBoxOpenStatus(types[i], randomPrizeInLootBox,
					grantItem, skinId);
				
				lootBoxOpenStatuses.Add(lootBoxOpenStatus);
				
				CustomAnalytics.AnalyticsController.OnChestBuy(types[i]);
			}
			
			userPreferences.Save();
			
			return lootBoxOpenStatuses;
		}
			
		return null;
	}
	
	/// <summary>
	/// With slotId -1 the request is for the box whose timer is running, so its elapsed time can be
	/// refreshed; with no such box, nothing is sent.
	/// </summary>
	public void SendRequestTime(UnityAction<int> onClickServerSucess, UnityAction<int, HttpResponseResult> onClickServerError, int slotId = -1)
	{
		if (sendWebRequest)
		{
			return;
		}

		if (slotId == -1)
		{
			List<LootBoxInInventory> lootBoxInInventories = userPreferences.playerData.lootBoxesInInventory.lootBoxes;
			for (int i = 0; i < lootBoxInInventories.Count; i++)
			{
				if (lootBoxInInventories[i].isClickedOnLootBoxToStartTimer && !lootBoxInInventories[i].isReadyToOpen)
				{
					slotId = lootBoxInInventories[i].slotId;
					break;
				}
			}
		}

		if (slotId == -1)
		{
			Debug.Log("SlotId: -1");
			return;
		}
		
		sendWebRequest = true;
		clickedSlotId = slotId;
		
		this.onClickServerSucess = onClickServerSucess;
		this.onClickServerError = onClickServerError;

		HttpRequest request = new HttpRequest();
	
		request.sender = this;
		request.requestType = HttpRequestType.GetServerTime;
		request.data = "";
	
		Singleton<HttpNetworkManager>.instance.HttpRequest(request);
	}
	
	public void OnMessageReceived(HttpResponse response)
	{
		bool isError = false;
		
		// An error reply, an empty body or a missing server_time all count as failure and leave
		// the saved boxes unchanged.
		if (response.IsError() || String.IsNullOrEmpty(response.data))
		{
			isError = true;
		}
		else
		{
			NetworkServerTime networkServerTime = JsonUtility.FromJson<NetworkServerTime>(response.data);
			
			if (networkServerTime == null || String.IsNullOrEmpty(networkServerTime.server_time))
			{
				isError = true;
			}
			else
			{
				List<LootBoxInInventory> lootBoxInInventories = userPreferences.playerData.lootBoxesInInventory.lootBoxes;
				LootBoxInInventory lootBoxInInventory = null;
				
				for (int i = 0; i < lootBoxInInventories.Count; i++)
				{
					if (lootBoxInInventories[i].slotId == clickedSlotId)
					{
						lootBoxInInventory = lootBoxInInventories[i];
						break;
					}
				}

				// The start time is set only on the first successful reply; later replies only
				// move the last known server time forward. A chest opened meanwhile is gone and
				// has nothing to update.
				if (lootBoxInInventory != null && !lootBoxInInventory.isClickedOnLootBoxToStartTimer)
				{
					lootBoxInInventory.ClickToStartTimerToOpenLootBox(networkServerTime.server_time, userPreferences.playerData.howManyTimesOpenedLootBoxTypes.GetHowManyTimesOpened(lootBoxInInventory.lootBoxType));
				}

				if (lootBoxInInventory != null)
				{
					lootBoxInInventory.SetLastKnownServerTime(networkServerTime.server_time);
				}
				
				userPreferences.Save();
			}
		}

		// State is copied and cleared before the callbacks run, so a callback can start a new
		// request at once.
		int slotId = clickedSlotId;
		UnityAction<int> onSucess = onClickServerSucess;
		UnityAction<int, HttpResponseResult> onError = onClickServerError;
		sendWebRequest = false;
		clickedSlotId = -1;
		onClickServerSucess = null;
		onClickServerError = null;
		
		if (!isError)
		{
			if (onSucess != null)
			{
				onSucess.Invoke(slotId);
			}
		}
		else
		{
			if (onError != null)
			{
				onError.Invoke(slotId, response.result);
			}
		}
	}
}
