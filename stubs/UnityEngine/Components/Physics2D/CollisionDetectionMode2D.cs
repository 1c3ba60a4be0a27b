// Stand-in for UnityEngine.CollisionDetectionMode2D (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum CollisionDetectionMode2D
	{
		Discrete,
		Continuous
	}
}
