// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
