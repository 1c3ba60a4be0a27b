// Stand-in for UnityEngine.AudioClip (Unity engine); written from the game's calls. A placeholder with no samples, 1 s long.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		public float length => 1f;
	}
}
