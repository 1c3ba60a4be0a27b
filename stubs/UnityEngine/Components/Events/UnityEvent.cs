// Stand-in for UnityEngine.Events.UnityEvent (Unity engine); written from the game's calls.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in Prepare())
				call();
		}
	}
}
