// Stand-in for UnityEngine.Physics2D (Unity engine); written from the game's calls.
// Simulate is called by the frame loop after FixedUpdate, once per fixed step: it moves the
// Rigidbody2Ds, finds the touching collider pairs and raises OnCollision*2D / OnTrigger*2D
// (Enter, Stay, Exit) on both GameObjects and on each side's Rigidbody2D GameObject if that
// is another one. A pair can touch when at least one side has a Rigidbody2D and both are not
// on the same body; a trigger pair always can; otherwise one body must be dynamic, or have
// useFullKinematicContacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();

		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

		public static bool Simulate(float step)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				body.Step(step);
			Collider2D[] all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].IsTouching(all[j]))
						now[Key(all[i], all[j])] = new[] { all[i], all[j] };
			Dictionary<long, Collider2D[]> before = touching;
			touching = now;
			foreach (KeyValuePair<long, Collider2D[]> pair in before)
				if (!now.ContainsKey(pair.Key)) Raise(pair.Value[0], pair.Value[1], "Exit");
			foreach (KeyValuePair<long, Collider2D[]> pair in now)
				Raise(pair.Value[0], pair.Value[1], before.ContainsKey(pair.Key) ? "Stay" : "Enter");
			return true;
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return ((long)Mathf.Min(x, y) << 32) | (uint)Mathf.Max(x, y);
		}

		static void Raise(Collider2D a, Collider2D b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger, contact = phase != "Exit";
			Send(a, trigger ? "OnTrigger" + phase + "2D" : "OnCollision" + phase + "2D", trigger ? b : new Collision2D(a, b, contact));
			Send(b, trigger ? "OnTrigger" + phase + "2D" : "OnCollision" + phase + "2D", trigger ? a : new Collision2D(b, a, contact));
		}

		static void Send(Collider2D self, string message, object arg)
		{
			if (self == null) return;
			GameObject go = self.gameObject;
			Rigidbody2D body = self.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static bool CanContact(Collider2D a, Collider2D b)
		{
			if (a == b || !a.Live || !b.Live) return false;
			Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if ((ra == null && rb == null) || (ra != null && ra == rb)) return false;
			return a.isTrigger || b.isTrigger
				|| (ra != null && (!ra.isKinematic || ra.useFullKinematicContacts))
				|| (rb != null && (!rb.isKinematic || rb.useFullKinematicContacts));
		}

		// The contact point is the centre of the overlap of the two colliders' bounds.
		internal static ContactPoint2D Contact(Collider2D self, Collider2D other)
		{
			Bounds a = self.bounds, b = other.bounds;
			return new ContactPoint2D
			{
				point = new Vector2((Mathf.Max(a.min.x, b.min.x) + Mathf.Min(a.max.x, b.max.x)) / 2, (Mathf.Max(a.min.y, b.min.y) + Mathf.Min(a.max.y, b.max.y)) / 2)
			};
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Cast(c, origin, d, out float t) && t <= distance && (best.collider == null || t < best.distance))
					best = new RaycastHit2D { collider = c, distance = t };
			return best;
		}

		// Ray against a circle, or against the box of the shape's core grown by its radius.
		static bool Cast(Collider2D c, Vector2 o, Vector2 d, out float t)
		{
			c.Shape(out Vector2 centre, out Vector2 half, out float r);
			t = 0;
			if (half.x == 0 && half.y == 0)
			{
				Vector2 m = o - centre;
				float b = Vector2.Dot(m, d), k = Vector2.Dot(m, m) - r * r;
				if (k <= 0) return true;
				if (b > 0 || b * b < k) return false;
				t = -b - Mathf.Sqrt(b * b - k);
				return true;
			}
			float tOut = float.PositiveInfinity;
			return Slab(o.x, d.x, centre.x - half.x - r, centre.x + half.x + r, ref t, ref tOut)
				&& Slab(o.y, d.y, centre.y - half.y - r, centre.y + half.y + r, ref t, ref tOut);
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tIn, ref float tOut)
		{
			if (Mathf.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			tIn = Mathf.Max(tIn, Mathf.Min(t1, t2));
			tOut = Mathf.Min(tOut, Mathf.Max(t1, t2));
			return tIn <= tOut;
		}
	}
}
