// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine); written from the game's calls.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);

		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Prepare(arg0))
				call(arg0);
		}
	}
}
