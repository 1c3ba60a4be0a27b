// Stand-in for UnityEngine.Canvas (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public Camera worldCamera;

		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

		public static void ForceUpdateCanvases()
		{
		}
	}
}
