// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}
}
