/*
 * Turns a drawn loot-box item into a reward on the player's saved data, choosing the path by item
 * type. Money, gems, XP and skin-card items add the item's value and save. Skin items resolve a
 * skin, then either unlock it if it is not owned or pay the item's alternative money prize if it
 * is. The result is true when something was given outright, false when an owned skin was swapped
 * for money, and null when the type is unsupported or the skin cannot be found.
 */
using UnityEngine;

public class LootBoxPrizeManager
{
	private UserPreferences userPreferences;
	private SkinsManager skinsManager;

	public LootBoxPrizeManager(UserPreferences userPreferences, SkinsManager skinsManager)
	{
		this.userPreferences = userPreferences;
		this.skinsManager = skinsManager;
	}

	/// <summary>
	/// skinId is set to the chosen skin's id for skin items and to null for all other items. For
	/// CONST_SKIN the item's value is the skin id, so skinId is set even when that skin then turns
	/// out not to exist.
	/// </summary>
	public bool? AddPrizeToPlayer(ItemInfo item, ref int? skinId)
	{
		switch (item.itemType)
		{
			case ItemType.XP:
				skinId = null;
				return AddXp(item);
			
			case ItemType.MONEY:
				skinId = null;
				return AddMoney(item);
				
			case ItemType.DIAMONDS:
				skinId = null;
				return AddDiamonds(item);
			
			case ItemType.CARD_SKIN_NORMAL:
				skinId = null;
				return AddCardsSkinNormal(item);
		
			case ItemType.CARD_SKIN_SPECIAL:
				skinId = null;
				return AddCardsSkinSpecial(item);
			
			case ItemType.CARD_SKIN_LEGENDARY:
				skinId = null;
				return AddCardsSkinLegendary(item);
			
			case ItemType.RANDOM_SKIN_NORMAL:
				SkinData skinNormal = skinsManager.GetRandomSkin(SkinType.NORMAL);
				skinId = skinNormal.id;
				return AddConstUnifromPart(skinNormal, true, item.alternativePrize);
			
			case ItemType.RANDOM_SKIN_SPECIAL:
				SkinData skinSpecial = skinsManager.GetRandomSkin(SkinType.SPECIAL);
				skinId = skinSpecial.id;
				return AddConstUnifromPart(skinSpecial, true, item.alternativePrize);
			
			case ItemType.RANDOM_SKIN_LEGENDARY:
				SkinData skinLegendary = skinsManager.GetRandomSkin(SkinType.LEGENDARY);

				skinId = skinLegendary.id;
				return AddConstUnifromPart(skinLegendary, true, item.alternativePrize);
			
			case ItemType.CONST_SKIN:
				skinId = item.value;
				SkinData skin = skinsManager.GetSkin(item.value);

				return AddConstUnifromPart(skin, true, item.alternativePrize);
		}
		
		Debug.LogError("Not supported type of ItemType = " + item.ToString() + "in LootBoxPrizeManager.AddPrizeToPlayer");
		return null;
	}

	/// <summary>
	/// Null skin data, or an id the skins manager does not know, yields null and leaves saved data
	/// untouched. An unowned skin is unlocked and saved, giving true.
	/// </summary>
	private bool? AddConstUnifromPart(SkinData skinData, bool addAlternativePrize, int alternativePrizeMoney)
	{
		if (skinData == null)
		{
			return null;
		}

		if (!skinsManager.IsSkinExists(skinData.id))
		{
			return null;
		}
		
		if (!userPreferences.playerData.skins.IsOwned(skinData.id))
		{
			userPreferences.playerData.skins.UnlockSkin(skinData.id);
			
			userPreferences.Save();
			return true;
		}

		if (addAlternativePrize)
		{
			AddAlternativePrize(alternativePrizeMoney);
		}
		
		return false;
	}


	private bool? AddCardsSkinNormal(ItemInfo item)
	{
		userPreferences.playerData.cardsSkinNormal += item.value;
		
		userPreferences.Save();
		return true;
	}
	private bool? AddCardsSkinSpecial(ItemInfo item)
	{
		userPreferences.playerData.cardsSkinSpecial += item.value;
		
		userPreferences.Save();
		return true;
	}
	private bool? AddCardsSkinLegendary(ItemInfo item)
	{
		userPreferences.playerData.cardsSkinLegendary += item.value;
		
		userPreferences.Save();
		return true;
	}
	
	private bool? AddXp(ItemInfo item)
	{
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(item.value);
				
		userPreferences.Save();
		return true;
	}
	private bool? AddMoney(ItemInfo item)
	{
		PlayerCurrency.AddMoney(item.value);
				
		userPreferences.Save();
		return true;
	}
	private bool? AddDiamonds(ItemInfo item)
	{
		PlayerCurrency.AddGems(item.value);
				
		userPreferences.Save();
		return true;
	}
	
	private bool? AddAlternativePrize(int money)
	{
		PlayerCurrency.AddMoney(money);
		
		userPreferences.Save();
		return true;
	}
}
