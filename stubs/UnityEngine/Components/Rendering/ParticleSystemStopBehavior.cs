// Stand-in for UnityEngine.ParticleSystemStopBehavior (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear,
		StopEmitting
	}
}
