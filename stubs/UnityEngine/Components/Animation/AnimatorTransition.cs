// Stand-in data for UnityEngine.Animator (Unity engine): one state the Animator enters, on which
// trigger or bool change, and the animation events its clip raises. See Animator.cs.
using System;
using System.Collections.Generic;

namespace StandIn
{
	[Serializable]
	public class AnimatorTransition
	{
		public string on = "";
		public string state = "";
		public int layer;
		public List<AnimatorEvent> events = new List<AnimatorEvent>();
	}
}
