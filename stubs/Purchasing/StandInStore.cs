// Stand-in for the store behind Unity IAP (its controller and extensions). Prices come from a small
// catalogue; a restore finds nothing: nothing here ever pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static readonly string[] tierPrices = { "0,99 €", "1,99 €", "4,99 €", "9,99 €" };

		public StandInStore(IEnumerable<ProductDefinition> definitions)
		{
			foreach (ProductDefinition definition in definitions)
				products.Add(new Product(definition, new ProductMetadata(Price(definition.id))));
		}

		public ProductCollection products { get; } = new ProductCollection();

		// Coin and gem packs are priced by the tier digit their id ends with (1 to 4).
		public static string Price(string id)
		{
			if (id.Contains("coins") || id.Contains("gems"))
				return tierPrices[Math.Clamp(id[id.Length - 1] - '1', 0, tierPrices.Length - 1)];
			if (id.Contains("noads"))
				return "1,99 €";
			if (id.Contains("vip"))
				return "9,99 €";
			return "1,00 €";
		}

		public T GetExtension<T>()
		{
			return this is T extension ? extension : default;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}
	}
}
