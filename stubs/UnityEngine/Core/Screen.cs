// Stand-in for UnityEngine.Screen (Unity engine); written from the game's calls. A 1920x1080 screen; a test may set it.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
