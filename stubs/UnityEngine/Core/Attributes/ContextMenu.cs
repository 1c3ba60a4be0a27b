// Stand-in for UnityEngine.ContextMenu (Unity engine); written from the game's calls. Inspector metadata only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
