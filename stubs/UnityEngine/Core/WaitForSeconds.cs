// Stand-in for UnityEngine.WaitForSeconds (Unity engine); written from the game's calls. Scaled time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
