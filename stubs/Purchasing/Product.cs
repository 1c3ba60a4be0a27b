// Stand-in for UnityEngine.Purchasing.Product (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		public Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
	}
}
