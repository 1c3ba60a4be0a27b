// Stand-in for android.os.Build$VERSION: SDK_INT comes from GAME_ANDROID_SDK (default 28).
using System;

namespace StandIn.Android
{
	public class BuildVersion : JavaObject
	{
		public override object Get(string field)
		{
			int sdk;
			if (field != "SDK_INT")
				return null;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_ANDROID_SDK"), out sdk) ? sdk : 28;
		}
	}
}
