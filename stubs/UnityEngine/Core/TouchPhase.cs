// Stand-in for UnityEngine.TouchPhase (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}
}
