// Stand-in for UnityEngine.Rigidbody2D (Unity engine); written from the game's calls.
// Each physics step a body moves its transform by its velocity; a dynamic (non-kinematic) body
// first gains Physics2D.gravity * gravityScale. No forces, no solver.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public bool useFullKinematicContacts;
		public CollisionDetectionMode2D collisionDetectionMode;

		internal void Step(float dt)
		{
			if (!isKinematic) velocity += Physics2D.gravity * gravityScale * dt;
			if (velocity.x != 0 || velocity.y != 0) transform.position += (Vector3)(velocity * dt);
		}
	}
}
