// Stand-in for UnityEngine.AudioLowPassFilter (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}
}
