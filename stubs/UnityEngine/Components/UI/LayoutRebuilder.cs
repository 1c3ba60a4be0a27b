// Stand-in for UnityEngine.UI.LayoutRebuilder (Unity engine); written from the game's calls.
// No layout is computed, so a rebuild does nothing.
namespace UnityEngine.UI
{
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
