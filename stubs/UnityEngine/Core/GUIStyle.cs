// Stand-in for UnityEngine.GUIStyle (Unity engine); written from the game's calls. Holds values only.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
