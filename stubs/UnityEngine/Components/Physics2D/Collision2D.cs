// Stand-in for UnityEngine.Collision2D (Unity engine); written from the game's calls.
// Seen from one side of a pair: gameObject is the other side's (its Rigidbody2D's if it has one).
namespace UnityEngine
{
	public class Collision2D
	{
		public GameObject gameObject { get; }
		public ContactPoint2D[] contacts { get; }

		internal Collision2D(Collider2D self, Collider2D other, bool touching)
		{
			Rigidbody2D body = other.attachedRigidbody;
			gameObject = body != null ? body.gameObject : other.gameObject;
			contacts = touching ? new[] { Physics2D.Contact(self, other) } : new ContactPoint2D[0];
		}
	}
}
