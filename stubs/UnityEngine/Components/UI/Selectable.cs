// Stand-in for UnityEngine.UI.Selectable (Unity engine); written from the game's calls.
// Without a targetGraphic set, it takes the Graphic on its GameObject when it wakes.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap,
			Animation
		}

		public bool interactable = true;
		public Transition transition = Transition.ColorTint;
		public ColorBlock colors = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
		public SpriteState spriteState;
		public Graphic targetGraphic;

		public Image image => targetGraphic as Image;

		void Awake()
		{
			if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
		}
	}
}
