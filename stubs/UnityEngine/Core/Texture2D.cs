// Stand-in for UnityEngine.Texture2D (Unity engine); written from the game's calls. No pixels, only a size.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Texture2D() : this(100, 100) { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
