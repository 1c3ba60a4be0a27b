// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity engine); written from the game's calls.
// Done when the request's reply (or failure) is in.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation() { }
	}
}
