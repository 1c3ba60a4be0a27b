// Stand-in for UnityEngine.CreateAssetMenuAttribute (Unity engine); written from the game's calls. Inspector metadata only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
}
