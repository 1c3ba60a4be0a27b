// Stand-in for UnityEngine.RaycastHit2D (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
	}
}
