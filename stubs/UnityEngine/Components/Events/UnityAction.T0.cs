// Stand-in for UnityEngine.Events.UnityAction<T0> (Unity engine); written from the game's calls.
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}
