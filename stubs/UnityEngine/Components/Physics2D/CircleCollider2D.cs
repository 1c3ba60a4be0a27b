// Stand-in for UnityEngine.CircleCollider2D (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override void Extent(float sx, float sy, out Vector2 half, out float radius)
		{
			half = Vector2.zero;
			radius = this.radius * Mathf.Max(sx, sy);
		}
	}
}
