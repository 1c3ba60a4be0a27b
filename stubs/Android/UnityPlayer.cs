// Stand-in for com.unity3d.player.UnityPlayer (the Java side of the Unity player): currentActivity,
// the Activity stand-in, and UnitySendMessage, which delivers a message by name on the next frame.
using System.Collections;
using UnityEngine;

namespace StandIn.Android
{
	public class UnityPlayer : JavaObject
	{
		readonly AndroidJavaObject currentActivity = new AndroidJavaObject("android.app.Activity", new Activity());

		public override object Get(string field)
		{
			return field == "currentActivity" ? currentActivity : null;
		}

		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject target = gameObjectName == null ? null : GameObject.Find(gameObjectName);
			MonoBehaviour runner = target == null ? null : target.GetComponent<MonoBehaviour>();
			if (runner == null)
				Debug.Log("UnitySendMessage: no GameObject " + gameObjectName + " for " + methodName);
			else
				runner.StartCoroutine(Deliver(target, methodName, message));
		}

		static IEnumerator Deliver(GameObject target, string methodName, string message)
		{
			yield return null;
			target.SendMessage(methodName, message);
		}
	}
}
