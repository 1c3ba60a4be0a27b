/*
 * Defines the purchasable products: each carries its store id and a ProductType, and Consume
 * grants its reward. Coin and gem packs are consumable and also give a short description, while ad
 * removal is non-consumable.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;



public abstract class IAPProductBase : IAPProduct
{
	string id = "";
	public IAPProductBase(string id)
	{
		this.id = id;
	}

	public string ID { get { return id; } }

	public abstract void Consume();
	public abstract ProductType ProductType { get; }
}

public class IAPCoinsProduct : IAPProductBase,  IAPProductDescription
{
	int coins;
	public IAPCoinsProduct(string id, int coins) : base(id)
	{
		this.coins = coins;
	}

	public override ProductType ProductType
	{
		get
		{
			return ProductType.Consumable;
		}
	}

	public override void Consume()
	{
		// Adds the whole pack amount fixed at construction.
		PlayerCurrency.AddMoney(coins);
	}

	public string Description()
	{
		// The text is the amount with an x prefix, so a 500 coin pack reads x500.
		return "x" + coins.ToString();
	}
}

public class IAPGemsProduct : IAPProductBase, IAPProductDescription
{
	int gems;
	public IAPGemsProduct(string id, int gems) : base(id)
	{
		this.gems = gems;
	}

	public override ProductType ProductType
	{
		get
		{
			return ProductType.Consumable;
		}
	}

	public override void Consume()
	{
		PlayerCurrency.AddGems(gems);
	}

	public string Description()
	{
		return "x" + gems.ToString();
	}
}

public class IAPNoAdsProduct : IAPProductBase
{
	
	public IAPNoAdsProduct(string id) : base(id)
	{
		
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
		// Grants the purchase by setting the ads-disabled flag in the player data held by
		// UserPreferences.
		Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP = true;
	}
}
