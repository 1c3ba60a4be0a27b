// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity engine); written from the game's calls.
// Nothing is drawn, so a raycast finds no graphic.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
		}
	}
}
