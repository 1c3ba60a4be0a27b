// Stand-in for UnityEngine.SendMessageOptions (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
