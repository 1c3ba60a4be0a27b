// Stand-in for UnityEngine.UI.Button (Unity engine); written from the game's calls.
// A click (OnPointerClick, as the event system would send) invokes onClick when the button is
// active and interactable, and no CanvasGroup above it blocks interaction; a test may also
// invoke onClick itself.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable) return;
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.interactable)) return;
			onClick.Invoke();
		}
	}
}
