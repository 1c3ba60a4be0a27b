// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
	}
}
