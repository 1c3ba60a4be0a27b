// Stand-in for UnityEngine.UI.LayoutGroup (Unity engine); written from the game's calls.
// No layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
	}
}
