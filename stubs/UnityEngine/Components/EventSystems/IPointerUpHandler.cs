// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
