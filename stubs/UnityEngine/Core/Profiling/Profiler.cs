// Stand-in for UnityEngine.Profiling.Profiler (Unity engine); the game imports the namespace only.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
	}
}
