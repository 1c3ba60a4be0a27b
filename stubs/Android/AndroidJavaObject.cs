// Stand-in for UnityEngine.AndroidJavaObject (Unity engine); written from the game's calls. Each
// call goes to the Java-side stand-in (StandIn.Android) and is recorded in JavaRegistry.Calls;
// with no stand-in behind it, a call answers the default value and logs.
using System;
using StandIn.Android;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly JavaObject java;

		internal AndroidJavaObject(string className, JavaObject java)
		{
			ClassName = className;
			this.java = java;
		}

		internal string ClassName { get; }

		internal virtual JavaObject Java
		{
			get { return java; }
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>(Invoke(methodName, args));
		}

		public T Get<T>(string fieldName)
		{
			JavaObject target = Java;
			return Answer<T>(target == null ? Missing(fieldName) : target.Get(fieldName));
		}

		public void Dispose()
		{
		}

		internal object Invoke(string methodName, object[] args)
		{
			JavaRegistry.Calls.Add(new JavaCall(ClassName, methodName, args));
			JavaObject target = Java;
			return target == null ? Missing(methodName) : target.Call(methodName, args);
		}

		object Missing(string member)
		{
			Debug.Log("Java stand-in: no " + ClassName + " here; " + member + " answers the default value");
			return null;
		}

		internal static T Answer<T>(object value)
		{
			return value is T answer ? answer : default;
		}
	}
}
