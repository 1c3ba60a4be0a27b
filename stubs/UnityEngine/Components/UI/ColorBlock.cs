// Stand-in for UnityEngine.UI.ColorBlock (Unity engine); written from the game's calls.
using System;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color disabledColor;
	}
}
