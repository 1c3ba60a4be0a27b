// Stand-in for UnityEngine.UI.RawImage (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}
}
