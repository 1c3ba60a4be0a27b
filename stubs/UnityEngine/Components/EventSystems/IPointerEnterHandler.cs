// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
