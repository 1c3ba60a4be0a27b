// Stand-in for UnityEngine.Sprite (Unity engine); written from the game's calls. A placeholder: a name and a rect.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Sprite() { }

		public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);

		public Rect textureRect => rect;

		/// <summary>In world units, at 100 pixels a unit, centred.</summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f));

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture != null ? texture.name : "" };
	}
}
