// Stand-in for UnityEngine.UI.Image (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;

		public void SetNativeSize()
		{
		}
	}
}
