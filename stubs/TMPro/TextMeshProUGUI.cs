// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro); written from the game's calls. Holds its text.
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshProUGUI : MaskableGraphic
	{
		public string text;
	}
}
