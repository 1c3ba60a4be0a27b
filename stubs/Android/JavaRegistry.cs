// Stand-in for the Java classes of the Android device: the stand-in for each class name, and every
// call the game made (Calls). Register replaces or adds a class, e.g. a fresh AdApi for a test.
using System.Collections.Generic;

namespace StandIn.Android
{
	public static class JavaRegistry
	{
		static readonly Dictionary<string, JavaObject> classes = new Dictionary<string, JavaObject>
		{
			{ "com.unity3d.player.UnityPlayer", new UnityPlayer() },
			{ "android.os.Build$VERSION", new BuildVersion() },
			{ "com.adunion.sdk.GameApi", new JavaObject() },
			{ "com.adunion.sdk.AdApi", new AdApi() },
			{ "com.adunion.sdk.PayApi", new PayApi() },
		};

		public static readonly List<JavaCall> Calls = new List<JavaCall>();

		public static void Register(string className, JavaObject java)
		{
			classes[className] = java;
		}

		public static JavaObject Find(string className)
		{
			JavaObject java;
			return classes.TryGetValue(className, out java) ? java : null;
		}
	}
}
