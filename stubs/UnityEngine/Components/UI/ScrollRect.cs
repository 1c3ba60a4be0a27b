// Stand-in for UnityEngine.UI.ScrollRect (Unity engine); written from the game's calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition;
		public Vector2 velocity;
	}
}
