// Stand-in for UnityEngine.UI.Text (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}
}
