// Stand-in for UnityEngine.MonoBehaviour (Unity engine); written from the game's calls.
using System.Collections;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, 0);
			// A method that isn't found gives null here, without the error Unity logs.
			return m == null ? null : Scheduler.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);

		public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

		public static void print(object message) => Debug.Log(message);
	}
}
