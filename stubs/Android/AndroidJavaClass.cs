// Stand-in for UnityEngine.AndroidJavaClass (Unity engine); written from the game's calls. Statics
// go to the stand-in registered for the class name at the time of each call.
using StandIn.Android;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null)
		{
		}

		internal override JavaObject Java
		{
			get { return JavaRegistry.Find(ClassName); }
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(Invoke(methodName, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Get<T>(fieldName);
		}
	}
}
