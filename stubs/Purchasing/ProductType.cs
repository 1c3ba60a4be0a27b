// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}
}
