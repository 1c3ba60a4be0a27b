// Stand-in for UnityEngine.Purchasing.PurchaseProcessingResult (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Complete
	}
}
