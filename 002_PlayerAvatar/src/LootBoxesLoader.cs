/*
 * Builds a LootBoxInfo for every LootBoxType from two INI text assets under loot_boxes/ in
 * Resources. The _DROP asset lists the droppable items, and the _INFO asset holds the buy price
 * and the RANGE_n sections. Items are gathered for each ItemType, sorted by falling drop chance
 * and then checked. A type that fails validation is logged and left out of the returned list. The
 * skins manager is used only to confirm that a fixed skin id exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootBoxesLoader
{
	private SkinsManager skinsManager;
	
	private string path = "loot_boxes/";

	public LootBoxesLoader(SkinsManager skinsManager)
	{
		this.skinsManager = skinsManager;
	}

	public List<LootBoxInfo> LoadInfoAboutBoxes()
	{
		List<LootBoxInfo> info = new List<LootBoxInfo>();

		foreach (var type in System.Enum.GetValues(typeof(LootBoxType)))
		{
			LootBoxInfo lootBoxInfo = LoadLootBoxType((LootBoxType)type);
			if (lootBoxInfo == null)
			{
				Debug.LogError($"Can't load info about lootBox {type.ToString()}");
			}
			else
			{
				info.Add(lootBoxInfo);
			}
		}
		
		return info;
	}

	private LootBoxInfo LoadLootBoxType(LootBoxType type)
	{
		List<ItemInfo> itemsInfo = new List<ItemInfo>();
		
		TextAsset asset = Resources.Load<TextAsset>(path + type.ToString() + "_DROP");
		INIParser ini = new INIParser();
		ini.Open(asset);
		
		foreach (var itemType in System.Enum.GetValues(typeof(ItemType)))
		{
			itemsInfo.AddRange(LoadTypeData(ini, (ItemType) itemType));
		}
		ini.Close();
		
		//they have to be ordered in descending order in this block
		
		TextAsset assetInfo = Resources.Load<TextAsset>(path + type.ToString() + "_INFO");
		INIParser iniInfo = new INIParser();
		iniInfo.Open(assetInfo);
		
		int moneyBuyPrice = iniInfo.ReadValue("INFO", "money_buy_price", -1);
		List<Range> timeRanges = LoadRanges(iniInfo);
		
		iniInfo.Close();

		// The sort puts the most likely item first, which is the item a draw value of 0 or below
		// returns.
		itemsInfo = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderByDescending(itemsInfo, x => x.chanceToDrop));

		LootBoxInfo lootBoxInfo = new LootBoxInfo(
			type,
			itemsInfo,
			moneyBuyPrice,
			timeRanges
		);

		if (!IsValidationOK(lootBoxInfo))
		{
			return null;
		}
		
		return lootBoxInfo;
	}

	/// <summary>
	/// Reads RANGE_1, RANGE_2 and so on until the first section that is missing, lacks
	/// time_to_open, has neither min nor max, or holds a negative bound or a non-positive time or
	/// price; sections after that one are not read.
	/// </summary>
	private List<Range> LoadRanges(INIParser ini)
	{
		string key_min = "min";
		string key_max = "max";
		string key_time_to_open = "time_to_open";
		string key_moneyOpenPrice = "money_open_price";

		List<Range> ranges = new List<Range>();

		int i = 1;
		
		while (true)
		{
			string sectionName = "RANGE_" + i;
			if (
				ini.IsSectionExists(sectionName)
				&& ini.IsKeyExists(sectionName, key_time_to_open)
				&& 
				(
					ini.IsKeyExists(sectionName, key_min) || ini.IsKeyExists(sectionName, key_max)
				)
			)
			{
				int min = ini.ReadValue(sectionName, key_min, -1);
				int max = ini.ReadValue(sectionName, key_max, -1);
				int time_to_open = ini.ReadValue(sectionName, key_time_to_open, -1);
				int moneyOpenPrice = ini.ReadValue(sectionName, key_moneyOpenPrice, -1);

				// A single bound makes a one-value range, e.g. only max = 5 gives 5..5.
				if (!ini.IsKeyExists(sectionName, key_min) || !ini.IsKeyExists(sectionName, key_max))
				{
					if (!ini.IsKeyExists(sectionName, key_min))
					{
						min = max;
					}

					if (!ini.IsKeyExists(sectionName, key_max))
					{
						max = min;
					}
				}
				if (min < 0 || max < 0 || time_to_open <= 0 || moneyOpenPrice <= 0)
				{
					break;
				}

				ranges.Add(new Range(min, max, time_to_open, moneyOpenPrice));
			}
			else
			{
				break;
			}
			
			i++;
		}

		return ranges;
	}

	/// <summary>
	/// Only a missing buy price or bad ranges reject the box. An empty item list, or chances that
	/// do not sum to 10000 (100.00%), are logged but still accepted.
	/// </summary>
	private bool IsValidationOK(LootBoxInfo info)
	{
		if (info.moneyBuyPrice == -1)
		{
			Debug.LogError($"{info.lootBoxType} moneyBuyPrice == -1");
			return false;
		}

		if (!ValidateRangesTime(info.timeRanges))
		{
			return false;
		}

		if (info.moneyOpenPrice == -1)
		{
			Debug.LogError($"{info.lootBoxType} moneyOpenPrice == -1");
		}
		
		
		if (info.itemsInfo.Count == 0)
		{
			Debug.LogError($"{info.lootBoxType} itemsInfo.Count == -1");
		}

		int allChanceToDrop = 0;
		for (int i = 0; i < info.itemsInfo.Count; i++)
		{
			allChanceToDrop += info.itemsInfo[i].chanceToDrop;
		}

		int hundredPercent = 100 * 100;

		if (allChanceToDrop < hundredPercent || allChanceToDrop > hundredPercent) //like 10000
		{
			Debug.LogError($"{info.lootBoxType} all items in this box have more or less than 100% ({(float)allChanceToDrop / 100}%)");
		}

		return true;
	}

	/// <summary>
	/// Ranges must start at 0 and follow on with no gap or overlap, e.g. 0..2 then 3..5 passes, but
	/// 0..2 then 4..5 fails.
	/// </summary>
	private bool ValidateRangesTime(List<Range> ranges)
	{
		// An info file with no valid RANGE_1 gives no ranges and is refused like a bad RANGE_1.
		if (ranges.Count == 0 || ranges[0].min != 0)
		{
			Debug.LogError("RANGE_1 must have min == 0");
			return false;
		}

		for (int i = 0; i < ranges.Count; i++)
		{
			if (ranges[i].min > ranges[i].max)
			{
				Debug.LogError("RANGE_" + (i + 1) + " min > max");
				return false;
			}
		}
		
		for (int i = 0; i < ranges.Count - 1; i++)
		{
			if (ranges[i].max + 1 != ranges[i + 1].min)
			{
				Debug.LogError("RANGE_" + (i + 1) + " and RANGE_" + (i + 2) + " dont have overlap values");
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Reads sections named after the item type with a 1-based index, e.g. XP_1, XP_2. Reading
	/// stops at the first section with a missing key, a non-positive chance, a negative value or an
	/// unknown fixed skin.
	/// </summary>
	private List<ItemInfo> LoadTypeData(INIParser ini, ItemType type)
	{
		string key_chanceToDrop = "chance_to_drop";
		string key_value = "value";
		string key_alternativePrize = "alternative_prize";

		List<ItemInfo> items = new List<ItemInfo>();

		int i = 1;
		
		while (true)
		{
			string sectionName = type.ToString() + "_" + i;
			if (
				ini.IsSectionExists(sectionName) 
				&& ini.IsKeyExists(sectionName, key_chanceToDrop)
				&& ini.IsKeyExists(sectionName, key_value)
				&& ini.IsKeyExists(sectionName, key_alternativePrize))
			{
				// The chance is a percent in the file and is stored in hundredths, e.g. 12.5
				// becomes 1250, so a full box sums to 10000. Anything under 0.01 floors to 0 and
				// ends reading.
				int chanceToDrop = Mathf.FloorToInt(((float)ini.ReadValue(sectionName, key_chanceToDrop, 0d)) * 100);
				int	value = ini.ReadValue(sectionName, key_value, 0);
				int	alternativePrize = ini.ReadValue(sectionName, key_alternativePrize, 0);

				if (chanceToDrop <= 0 || value < 0 || (IsSkinRelatedItem(type) && !IsSkinValidationOK(type, value)))
				{
					break;
				}
				
				ItemInfo item = new ItemInfo(
					type,
					chanceToDrop, //will be int
					value,
					alternativePrize
				);
				
				items.Add(item);
			}
			else
			{
				break;
			}
			
			i++;
		}

		return items;
	}

	private bool IsSkinRelatedItem(ItemType type)
	{
		switch (type)
		{
			case ItemType.RANDOM_SKIN_NORMAL:
			case ItemType.RANDOM_SKIN_SPECIAL:
			case ItemType.RANDOM_SKIN_LEGENDARY:
			case ItemType.CONST_SKIN:
				return true;
			default:
				return false;
		}
	}
	
	/// <summary>
	/// Random skin items need no id check; a fixed skin's value must name an existing skin.
	/// </summary>
	private bool IsSkinValidationOK(ItemType type, int value)
	{
		switch (type)
		{
			case ItemType.RANDOM_SKIN_NORMAL:
			case ItemType.RANDOM_SKIN_SPECIAL:
			case ItemType.RANDOM_SKIN_LEGENDARY:
				return true;
			case ItemType.CONST_SKIN:
				return skinsManager.IsSkinExists(value);
		}

		return false;
	}
}
