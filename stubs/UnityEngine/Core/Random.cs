// Stand-in for UnityEngine.Random (Unity engine); written from the game's calls. Seeded by InitState (0 at start and on StandIn.Host.Reset).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) => rng = new System.Random(seed);

		// In [0, 1], both ends included.
		static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
	}
}
