// Stand-in for UnityEngine.Purchasing.ProductDefinition (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = storeSpecificId = id;
			this.type = type;
		}

		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}
}
