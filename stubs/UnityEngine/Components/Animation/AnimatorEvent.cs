// Stand-in data for UnityEngine.Animator (Unity engine): one animation event, sent by name to the
// Animator's GameObject a number of seconds after its state is entered. See Animator.cs.
using System;

namespace StandIn
{
	[Serializable]
	public class AnimatorEvent
	{
		public string send;
		public float after;
		public string arg;
	}
}
