// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
	}
}
