// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity engine); written from the game's calls.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
