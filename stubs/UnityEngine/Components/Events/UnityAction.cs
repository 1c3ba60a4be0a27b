// Stand-in for UnityEngine.Events.UnityAction (Unity engine); written from the game's calls.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
