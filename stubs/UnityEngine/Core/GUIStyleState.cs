// Stand-in for UnityEngine.GUIStyleState (Unity engine); written from the game's calls. Holds values only.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}
}
