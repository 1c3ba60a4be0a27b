// Stand-in for UnityEngine.CapsuleCollider2D (Unity engine); written from the game's calls.
// The capsule is a box of its size whose shorter sides are round ends, whatever its direction.
namespace UnityEngine
{
	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override void Extent(float sx, float sy, out Vector2 half, out float radius)
		{
			float w = size.x * sx / 2, h = size.y * sy / 2;
			radius = Mathf.Min(w, h);
			half = new Vector2(w - radius, h - radius);
		}
	}
}
