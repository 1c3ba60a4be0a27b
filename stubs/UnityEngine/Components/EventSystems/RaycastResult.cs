// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
