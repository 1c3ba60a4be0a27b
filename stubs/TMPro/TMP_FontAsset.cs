// Stand-in for TMPro.TMP_FontAsset (TextMesh Pro); written from the game's calls.
using UnityEngine;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject
	{
	}
}
