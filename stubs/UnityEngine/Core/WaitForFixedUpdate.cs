// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
