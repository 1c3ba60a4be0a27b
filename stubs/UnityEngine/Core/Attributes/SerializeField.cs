// Stand-in for UnityEngine.SerializeField (Unity engine); written from the game's calls. JsonUtility writes and reads such private fields.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
