// Stand-in for the ad SDK's Java class com.adunion.sdk.AdApi. Every video is watched to the end:
// showVideo answers handleResult("1") on the next frame to the GameObject set by setHandleName. The
// video icon keeps its rectangle (x, y, w, h in touch coordinates) for checkVideoIconClick. Other
// calls are only recorded (JavaRegistry.Calls).
namespace StandIn.Android
{
	public class AdApi : JavaObject
	{
		public string HandleName;
		public bool VideoIconShown;
		public float IconX, IconY, IconWidth, IconHeight;

		public override object Call(string method, object[] args)
		{
			switch (method)
			{
				case "setHandleName":
					HandleName = (string)args[args.Length - 1];
					return null;
				case "showVideo":
					UnityPlayer.UnitySendMessage(HandleName, "handleResult", "1");
					return null;
				case "checkVideoIsReadyToPlay":
					return true;
				case "showVideoIcon":
					VideoIconShown = true;
					IconX = (int)args[2];
					IconY = (int)args[3];
					IconWidth = (int)args[4];
					IconHeight = (int)args[5];
					return null;
				case "hiddenVideoIcon":
					VideoIconShown = false;
					return null;
				case "checkVideoIconClick":
					float x = (float)args[0], y = (float)args[1];
					return VideoIconShown && x >= IconX && x <= IconX + IconWidth && y >= IconY && y <= IconY + IconHeight;
				default:
					return null;
			}
		}
	}
}
