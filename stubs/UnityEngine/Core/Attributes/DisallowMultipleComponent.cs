// Stand-in for UnityEngine.DisallowMultipleComponent (Unity engine); written from the game's calls. Inspector metadata only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
