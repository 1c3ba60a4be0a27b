// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
