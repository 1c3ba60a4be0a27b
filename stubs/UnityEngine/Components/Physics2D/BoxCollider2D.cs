// Stand-in for UnityEngine.BoxCollider2D (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override void Extent(float sx, float sy, out Vector2 half, out float radius)
		{
			half = new Vector2(size.x * sx / 2, size.y * sy / 2);
			radius = 0;
		}
	}
}
