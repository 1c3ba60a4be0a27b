// Stand-in for UnityEngine.ParticleSystem (Unity engine); written from the game's calls.
// Holds whether it plays; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying => playing;

		public void Play(bool withChildren = true) => Set(withChildren, true);

		public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) => Set(withChildren, false);

		public void Clear(bool withChildren = true)
		{
		}

		void Set(bool withChildren, bool value)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				p.playing = value;
		}
	}
}
