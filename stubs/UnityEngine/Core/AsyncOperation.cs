// Stand-in for UnityEngine.AsyncOperation (Unity engine); written from the game's calls. A coroutine yielding it resumes once isDone.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; protected internal set; }
	}
}
