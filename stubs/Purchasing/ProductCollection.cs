// Stand-in for UnityEngine.Purchasing.ProductCollection (Unity IAP); written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal void Add(Product product)
		{
			all.Add(product);
		}

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}
}
