// Stand-in for Spine.Unity.SkeletonRenderer (Spine Unity runtime); written from the game's calls.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		[NonSerialized]
		public Skeleton skeleton;
	}
}
