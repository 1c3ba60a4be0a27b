// Stand-in for UnityEngine.Purchasing.PurchaseFailureReason (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}
}
