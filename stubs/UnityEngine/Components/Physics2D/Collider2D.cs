// Stand-in for UnityEngine.Collider2D (Unity engine); written from the game's calls.
// Every shape is held as a world-space rounded box: a centre, an axis-aligned core (half size)
// and a radius around it (box: radius 0; circle: no core; capsule: a line core). Rotation is
// ignored; offset and size follow the transform's position and lossyScale.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		public Bounds bounds
		{
			get
			{
				Shape(out Vector2 c, out Vector2 half, out float r);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * (half.x + r), 2 * (half.y + r), 0));
			}
		}

		internal void Shape(out Vector2 centre, out Vector2 half, out float radius)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			centre = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
			Extent(Mathf.Abs(s.x), Mathf.Abs(s.y), out half, out radius);
		}

		internal virtual void Extent(float sx, float sy, out Vector2 half, out float radius)
		{
			half = Vector2.zero;
			radius = 0;
		}

		// Distance between the two shapes; 0 or less when they touch or overlap.
		internal static float Gap(Collider2D a, Collider2D b)
		{
			a.Shape(out Vector2 ca, out Vector2 ha, out float ra);
			b.Shape(out Vector2 cb, out Vector2 hb, out float rb);
			float dx = Mathf.Max(0, Mathf.Abs(ca.x - cb.x) - ha.x - hb.x), dy = Mathf.Max(0, Mathf.Abs(ca.y - cb.y) - ha.y - hb.y);
			return Mathf.Sqrt(dx * dx + dy * dy) - ra - rb;
		}

		internal bool Live => this && enabled && gameObject.activeInHierarchy;

		public bool IsTouching(Collider2D collider) => collider != null && Physics2D.CanContact(this, collider) && Gap(this, collider) <= 0;

		public bool OverlapPoint(Vector2 point)
		{
			Shape(out Vector2 c, out Vector2 half, out float r);
			float dx = Mathf.Max(0, Mathf.Abs(point.x - c.x) - half.x), dy = Mathf.Max(0, Mathf.Abs(point.y - c.y) - half.y);
			return dx * dx + dy * dy <= r * r;
		}
	}
}
