// Stand-in for UnityEngine.TextAsset (Unity engine); written from the game's calls. Read from a file by Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; }
	}
}
