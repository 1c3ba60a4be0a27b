// Stand-in for UnityEngine.EventSystems.IPointerExitHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
