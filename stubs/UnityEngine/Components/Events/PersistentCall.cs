// Stand-in data for UnityEngine.Events.UnityEvent (Unity engine): one call set in the inspector.
// The method is found by name on the target (a component or GameObject), private ones too: with
// "arg" it takes one parameter, converted from the string; without, it takes the event's own
// arguments, or none.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace StandIn
{
	[Serializable]
	public class PersistentCall
	{
		public UnityEngine.Object target;
		public string method;
		public string arg;

		internal void Invoke(object[] args)
		{
			if (target == null) return;
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method)
				.OrderByDescending(x => x.GetParameters().Length)
				.FirstOrDefault(x => x.GetParameters().Length == (arg != null ? 1 : args.Length) || arg == null && x.GetParameters().Length == 0);
			if (m == null) return;
			object[] values = arg != null
				? new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) }
				: m.GetParameters().Length == 0 ? null : args;
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
		}
	}
}
