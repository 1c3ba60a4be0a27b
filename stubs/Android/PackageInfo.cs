// Stand-in for android.content.pm.PackageInfo: its packageName field.
namespace StandIn.Android
{
	public class PackageInfo : JavaObject
	{
		readonly string packageName;

		public PackageInfo(string packageName)
		{
			this.packageName = packageName;
		}

		public override object Get(string field)
		{
			// Only packageName is answered here; any other field, such as versionName on the real
			// PackageInfo, gives null.
			return field == "packageName" ? packageName : null;
		}
	}
}
