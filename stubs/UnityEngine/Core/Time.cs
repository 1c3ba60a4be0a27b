// Stand-in for UnityEngine.Time (Unity engine); written from the game's calls. Simulated: StandIn.Host advances it.
namespace UnityEngine
{
	public static class Time
	{
		internal static double scaledTime, fixedTimeV, unscaled;
		internal static float scaledDelta;
		internal static bool inFixedStep;

		public static float time => (float)(inFixedStep ? fixedTimeV : scaledTime);
		public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Simulated, not the real time since startup that Unity gives.
		/// </summary>
		public static float realtimeSinceStartup => (float)unscaled;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			scaledTime = fixedTimeV = unscaled = 0;
			scaledDelta = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
