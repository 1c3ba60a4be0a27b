// Stand-in for UnityEngine.Purchasing.PurchaseEventArgs (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}
}
