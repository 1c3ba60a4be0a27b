// Stand-in for UnityEngine.ContactPoint2D (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}
}
