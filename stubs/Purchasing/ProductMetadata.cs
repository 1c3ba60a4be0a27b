// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}

		public string localizedPriceString { get; }
	}
}
