// Stand-in for UnityEngine.WaitWhile (Unity engine); written from the game's calls.
using System;

namespace UnityEngine
{
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting => predicate();
	}
}
