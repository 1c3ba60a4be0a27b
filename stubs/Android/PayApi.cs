// Stand-in for the pay SDK's Java class com.adunion.sdk.PayApi. Nothing is ever paid: doCharge
// answers handleResult("0,<payid>[,<payStr>]"), the not-paid form, on the next frame to the
// GameObject set by setHandleName.
namespace StandIn.Android
{
	public class PayApi : JavaObject
	{
		public string HandleName;

		public override object Call(string method, object[] args)
		{
			if (method == "setHandleName")
				HandleName = (string)args[0];
			else if (method == "doCharge")
				UnityPlayer.UnitySendMessage(HandleName, "handleResult", "0," + string.Join(",", args));
			return null;
		}
	}
}
