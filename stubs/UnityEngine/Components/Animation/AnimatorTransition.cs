// Stand-in data for UnityEngine.Animator (Unity engine): one state the Animator enters, on which
// trigger or bool change, the animation events its clip raises and the components it switches on.
// See Animator.cs.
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
		public List<string> enable = new List<string>();
	}
}
