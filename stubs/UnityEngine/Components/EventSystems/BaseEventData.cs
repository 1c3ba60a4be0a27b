// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}
}
