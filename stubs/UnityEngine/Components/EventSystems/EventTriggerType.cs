// Stand-in for UnityEngine.EventSystems.EventTriggerType (Unity engine); written from the scenes' use.
namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerClick = 4
	}
}
