// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP); written from the game's calls. Initialising answers at once with the builder's products, priced by StandInStore.
namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(builder.products);
			listener.OnInitialized(store, store);
		}
	}
}
