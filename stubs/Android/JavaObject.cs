// Stand-in for a Java class or object on the Android side, as AndroidJavaClass/AndroidJavaObject
// reach it: statics of a class and members of an object alike. This plain one answers null to
// everything; the SDK stand-ins override what the game relies on.
namespace StandIn.Android
{
	public class JavaObject
	{
		public virtual object Call(string method, object[] args)
		{
			return null;
		}

		public virtual object Get(string field)
		{
			return null;
		}
	}
}
