// Stand-in for android.content.pm.PackageManager: getInstalledPackages lists InstalledPackages
// (none unless a test adds some).
using System.Collections.Generic;
using UnityEngine;

namespace StandIn.Android
{
	public class PackageManager : JavaObject
	{
		public static readonly List<string> InstalledPackages = new List<string>();

		public override object Call(string method, object[] args)
		{
			return method == "getInstalledPackages" ? new AndroidJavaObject("java.util.List", new PackageList()) : null;
		}
	}
}
