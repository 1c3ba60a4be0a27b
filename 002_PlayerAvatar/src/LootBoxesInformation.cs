/*
 * Holds the parsed settings of each loot box type and answers draw, timing and price questions
 * from them. Items are drawn by walking a number from 0 to 10000 over cumulative drop chances.
 * Open time and open price come from the Range whose min..max holds how many boxes of the type
 * were opened before, falling back to the last range.
 */
using System;
using System.Collections.Generic;

public class Range
{
	public readonly int min;
	public readonly int max;
	public readonly int timeToOpen;
	public readonly int moneyOpenPrice;

	public Range
	(
		int min,
		int max,
		int timeToOpen,
		int moneyOpenPrice
	)
	{
		this.min = min;
		this.max = max;
		this.timeToOpen = timeToOpen;
		this.moneyOpenPrice = moneyOpenPrice;
	}
}

public class LootBoxInfo
{
	public readonly LootBoxType lootBoxType;
	public readonly int moneyBuyPrice;
	public readonly int moneyOpenPrice;
	public readonly List<ItemInfo> itemsInfo;
	public readonly List<Range> timeRanges;

	public LootBoxInfo
	(
		LootBoxType lootBoxType,
		List<ItemInfo> itemsInfo,
		int moneyBuyPrice,
		List<Range> timeRanges
	)
	{
		this.lootBoxType = lootBoxType;
		this.itemsInfo = itemsInfo;
		this.moneyBuyPrice = moneyBuyPrice;
		this.timeRanges = timeRanges;
	}

	/// <summary>
	/// Example with chances 6000, 3000, 1000: value 7500 passes the running sum 6000, stops at 9000
	/// and returns the second item. A value of 0 or less returns the first item, and 10000 or more
	/// returns the last.
	/// </summary>
	public ItemInfo GetRandomItemInLootBox(int value)
	{
		if (value <= 0)
		{
			return itemsInfo[0];
		}
		if (value >= 10000)
		{
			return itemsInfo[itemsInfo.Count - 1];
		}

		int currentSum = 0;
		for (int i = 0; i < itemsInfo.Count; i++)
		{
			currentSum += itemsInfo[i].chanceToDrop;

			if (value <= currentSum)
			{
				return itemsInfo[i];
			}
		}

		return itemsInfo[itemsInfo.Count - 1];
	}

	public double GetTimeToOpenBox(uint howManyOpenedBeforeSuccesfully)
	{
		Range range = GetRange(howManyOpenedBeforeSuccesfully);

		if (range != null)
		{
			return range.timeToOpen;
		}

		return timeRanges[timeRanges.Count - 1].timeToOpen;
	}

	public int GetMoneyOpenPrice(uint howManyOpenedBeforeSuccesfully)
	{
		Range range = GetRange(howManyOpenedBeforeSuccesfully);

		if (range != null)
		{
			return range.moneyOpenPrice;
		}
		
		return timeRanges[timeRanges.Count - 1].moneyOpenPrice;
	}

	/// <summary>
	/// With ranges 0..2 and 3..5, a count of 4 gives the second range. A count past every max gives
	/// null, and the callers then use the last range.
	/// </summary>
	private Range GetRange(uint howManyOpenedBeforeSuccesfully)
	{
		for (int i = 0; i < timeRanges.Count; i++)
		{
			if (howManyOpenedBeforeSuccesfully >= timeRanges[i].min && howManyOpenedBeforeSuccesfully <= timeRanges[i].max)
			{
				return timeRanges[i];
			}
		}
		
		return null;
	}
}
