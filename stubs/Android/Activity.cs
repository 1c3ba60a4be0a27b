// Stand-in for the game's Android activity (android.app.Activity): getPackageManager answers the
// PackageManager stand-in; checkSelfPermission answers what the player said to the permission
// request, from GAME_LOCATION_PERMISSION ("granted", else refused: PERMISSION_DENIED, -1); other
// calls are only recorded.
using System;
using UnityEngine;

namespace StandIn.Android
{
	public class Activity : JavaObject
	{
		public override object Call(string method, object[] args)
		{
			if (method == "checkSelfPermission")
				return Environment.GetEnvironmentVariable("GAME_LOCATION_PERMISSION") == "granted" ? 0 : -1;
			return method == "getPackageManager" ? new AndroidJavaObject("android.content.pm.PackageManager", new PackageManager()) : null;
		}
	}
}
