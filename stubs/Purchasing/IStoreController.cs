// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }
	}
}
