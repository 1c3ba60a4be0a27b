// Stand-in for UnityEngine.Renderer (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}
}
