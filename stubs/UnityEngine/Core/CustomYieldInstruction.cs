// Stand-in for UnityEngine.CustomYieldInstruction (Unity engine); written from the game's calls.
using System.Collections;

namespace UnityEngine
{
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset() { }
	}
}
