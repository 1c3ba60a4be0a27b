// Stand-in for UnityEngine.EventSystems.EventTrigger (Unity engine); written from the scenes' use.
// A pointer click runs the callbacks of the entries set in the inspector for PointerClick (prefab JSON:
// "triggers": [ { "eventID": "PointerClick", "callback": { "calls": [ { "target": "#Path:Type", "method": "Name" } ] } } ]).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventTrigger : MonoBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnPointerClick(PointerEventData eventData)
		{
			foreach (Entry entry in triggers)
				if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(eventData);
		}
	}
}
