// Stand-in for Spine.Skeleton (Spine runtime); written from the game's calls. Holds the skin name
// and the tint; nothing is drawn.
namespace Spine
{
	public class Skeleton
	{
		public float R = 1, G = 1, B = 1, A = 1;

		public string SkinName { get; private set; }

		public void SetSkin(string skinName)
		{
			SkinName = skinName;
		}
	}
}
