// Stand-in for UnityEngine.UI.MaskableGraphic (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
