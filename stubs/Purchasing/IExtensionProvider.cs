// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP); written from the game's calls.
namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}
}
