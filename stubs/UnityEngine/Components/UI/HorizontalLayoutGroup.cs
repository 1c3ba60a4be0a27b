// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}
}
