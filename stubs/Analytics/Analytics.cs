// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics); written from the game's calls.
// Each custom event is kept in RecordedEvents and logged; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<(string Name, Dictionary<string, object> Parameters)> RecordedEvents = new List<(string, Dictionary<string, object>)>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var parameters = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
			RecordedEvents.Add((customEventName, parameters));
			Debug.Log("Analytics event: " + customEventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
