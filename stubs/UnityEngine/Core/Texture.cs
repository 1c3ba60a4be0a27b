// Stand-in for UnityEngine.Texture (Unity engine); written from the game's calls. No pixels, only a size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
