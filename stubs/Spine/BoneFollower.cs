// Stand-in for Spine.Unity.BoneFollower (Spine Unity runtime); written from the game's calls. There
// are no bones here, so the follower keeps its place.
using UnityEngine;

namespace Spine.Unity
{
	public class BoneFollower : MonoBehaviour
	{
		public SkeletonRenderer skeletonRenderer;
		public string boneName;
		public bool followBoneRotation = true;

		public void SetBone(string name)
		{
			boneName = name;
		}
	}
}
