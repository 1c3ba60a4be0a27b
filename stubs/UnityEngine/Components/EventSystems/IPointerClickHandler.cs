// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
