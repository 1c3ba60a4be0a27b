// Stand-in for UnityEngine.SleepTimeout (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
