// Stand-in for UnityEngine.TextAlignment (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}
}
