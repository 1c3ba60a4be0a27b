/*
 * A VIP bundle product whose rewards are handed out at most once. Consume grants coins, gems and
 * the bundled loot boxes only while the player is not yet VIP. It then sets both the VIP and
 * ads-disabled flags in every case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPVIPProduct : IAPProductBase
{
    private int coins;
	private int gems;
    private List<LootBoxType> lootBoxes = new List<LootBoxType>();

    public int Coins { get { return coins;} }
	public int Gems { get { return gems; } }
    public int Lootboxes { get { return lootBoxes.Count; } }

    public IAPVIPProduct(string id, int coins, int gems, List<LootBoxType> lootBoxes) : base(id)
    {
        this.coins = coins;
		this.gems = gems;
        this.lootBoxes = lootBoxes;
    }

    public override ProductType ProductType
    {
        get
        {
            return ProductType.NonConsumable;
        }
    }

    public override void Consume()
    {
        if (!Singleton<UserPreferences>.instance.playerData.vip)
        {
            PlayerCurrency.AddMoney(coins);
            PlayerCurrency.AddGems(gems);

            var openedLootBoxes = Singleton<LootBoxesManager>.instance.BuyBundleLootBoxesAndOpenIt(lootBoxes, 0);
            // The newly opened boxes replace anything already queued in lootBoxToOpen, and
            // isOpenBox with the fade-out prefab leads into showing them.
            Singleton<LootBoxesManager>.instance.lootBoxToOpen.Clear();
            Singleton<LootBoxesManager>.instance.lootBoxToOpen.AddRange(openedLootBoxes);
            MainMenuController.isOpenBox = true;

            UnityEngine.Object.Instantiate(Resources.Load("LootBoxes/MainMenuToOpeningCrateFadeOut"));
        }

        // These flags are set even when the player is already VIP, so a repeated purchase keeps
        // them on without granting the rewards again.
        Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP = true;
        Singleton<UserPreferences>.instance.playerData.vip = true;
    }
}
