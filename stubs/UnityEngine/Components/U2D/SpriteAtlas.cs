// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity engine); written from the game's calls.
// Holds no art: each sprite asked for is a blank placeholder named as asked.
namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		public Sprite GetSprite(string name) => new Sprite { name = name };
	}
}
