// Stand-in for UnityEngine.QualitySettings (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
