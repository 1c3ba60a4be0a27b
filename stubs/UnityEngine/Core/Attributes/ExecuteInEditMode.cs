// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine); written from the game's calls. Inspector metadata only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
