// Stand-in for the game's Android activity (android.app.Activity): getPackageManager answers the
// PackageManager stand-in; other calls are only recorded.
using UnityEngine;

namespace StandIn.Android
{
	public class Activity : JavaObject
	{
		public override object Call(string method, object[] args)
		{
			return method == "getPackageManager" ? new AndroidJavaObject("android.content.pm.PackageManager", new PackageManager()) : null;
		}
	}
}
