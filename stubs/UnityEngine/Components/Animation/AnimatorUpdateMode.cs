// Stand-in for UnityEngine.AnimatorUpdateMode (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}
}
