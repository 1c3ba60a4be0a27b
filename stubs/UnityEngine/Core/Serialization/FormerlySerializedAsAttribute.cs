// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine); the game imports the namespace only.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
