// Stand-in for TMPro.TextAlignmentOptions (TextMesh Pro); written from the game's calls.
namespace TMPro
{
	public enum TextAlignmentOptions
	{
		Midline,
		MidlineLeft,
		MidlineRight
	}
}
