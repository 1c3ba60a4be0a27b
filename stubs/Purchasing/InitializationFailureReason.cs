// Stand-in for UnityEngine.Purchasing.InitializationFailureReason (Unity IAP); written from the game's calls. The stand-in never fails to initialise.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
	}
}
