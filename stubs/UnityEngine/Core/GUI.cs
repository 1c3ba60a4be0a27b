// Stand-in for UnityEngine.GUI (Unity engine); written from the game's calls. No immediate-mode GUI runs here: nothing is drawn or clicked.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) => false;

		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
