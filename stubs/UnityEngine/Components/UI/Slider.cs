// Stand-in for UnityEngine.UI.Slider (Unity engine); written from the game's calls.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public float value;
	}
}
