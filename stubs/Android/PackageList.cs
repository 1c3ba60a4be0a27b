// Stand-in for the java.util.List of android.content.pm.PackageInfo that getInstalledPackages
// answers: size, and get(i) with its packageName.
using UnityEngine;

namespace StandIn.Android
{
	public class PackageList : JavaObject
	{
		public override object Call(string method, object[] args)
		{
			if (method == "size")
				return PackageManager.InstalledPackages.Count;
			if (method == "get")
				return new AndroidJavaObject("android.content.pm.PackageInfo", new PackageInfo(PackageManager.InstalledPackages[(int)args[0]]));
			return null;
		}
	}
}
