// Stand-in for UnityEngine.HeaderAttribute (Unity engine); written from the game's calls. Inspector metadata only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
