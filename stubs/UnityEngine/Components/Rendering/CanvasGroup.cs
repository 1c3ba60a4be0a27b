// Stand-in for UnityEngine.CanvasGroup (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
