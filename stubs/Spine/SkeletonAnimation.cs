// Stand-in for Spine.Unity.SkeletonAnimation (Spine Unity runtime); written from the game's calls.
// The inspector fields (_animationName, loop, timeScale) may be set by a prefab.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : SkeletonRenderer
	{
		[SerializeField]
		string _animationName;
		public bool loop;
		public float timeScale = 1;

		Spine.AnimationState state;

		public Spine.AnimationState AnimationState
		{
			get { return state; }
		}

		// The clip playing on track 0, or null.
		public string AnimationName
		{
			get
			{
				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
		}

		void Awake()
		{
			skeleton = new Skeleton();
			state = new Spine.AnimationState();
			if (!string.IsNullOrEmpty(_animationName))
				state.SetAnimation(0, _animationName, loop);
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}
