// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
