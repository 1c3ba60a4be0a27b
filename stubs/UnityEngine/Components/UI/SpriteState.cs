// Stand-in for UnityEngine.UI.SpriteState (Unity engine); written from the game's calls.
using System;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		public Sprite pressedSprite;
	}
}
