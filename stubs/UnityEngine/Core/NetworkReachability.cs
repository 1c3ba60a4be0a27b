// Stand-in for UnityEngine.NetworkReachability (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
