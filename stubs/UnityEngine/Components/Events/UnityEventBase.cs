// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine); written from the game's calls.
// Invoke runs the persistent calls (the inspector's, from prefab JSON: "calls": [ { "target":
// "#Path:Type", "method": "Name", "arg": "optional string" } ]) and then the listeners added
// at run time, in the order they were added.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> calls = new List<PersistentCall>();
		[NonSerialized] private protected List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() => listeners.Clear();

		private protected Delegate[] Prepare(params object[] args)
		{
			foreach (PersistentCall call in calls.ToArray())
				call.Invoke(args);
			return listeners.ToArray();
		}
	}
}
