// Stand-in for UnityEngine.Animator (Unity engine); written from the game's calls.
// No clip is played. The Animator holds its bools and the state each layer is in, and raises
// the animation events that its clips would raise. A prefab lists them in "transitions":
//   "transitions": [ { "on": "FadeIn", "state": "LoadingCanvasFadeIn", "layer": 0,
//                      "events": [ { "send": "StartLoadingAsyncScene", "after": 0.5, "arg": "x" } ] } ]
//   "on"     what enters the state: a trigger name ("FadeIn"), a bool change ("DefaultState=true"
//            or "DefaultState=false"), or "" for each time the Animator is enabled (unless a
//            trigger has already moved that layer, e.g. from an Awake just before);
//   "state"  the state entered on that layer (default 0), as GetCurrentAnimatorStateInfo(layer)
//            .IsName tells; the layer stays in it until another entry moves it;
//   "events" sent by name to the Animator's GameObject (SendMessage, DontRequireReceiver) "after"
//            seconds in the state, with "arg" (a string, optional) as the argument. Entering a
//            state drops the events still due from the layer's previous state.
//   "enable" lists components of the Animator's GameObject (by type name) that the state's clip
//            switches on, e.g. [ "Canvas" ].
//   "bools" (on the Animator) lists the bools that start true.
// A trigger with no entry is dropped at once, so ResetTrigger has nothing to clear. Time is
// Time.deltaTime, or Time.unscaledDeltaTime when updateMode is UnscaledTime; it runs only while
// the Animator is enabled. Disabling forgets the states and the due events.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public AnimatorUpdateMode updateMode;
		[SerializeField] List<AnimatorTransition> transitions = new List<AnimatorTransition>();
		[SerializeField] List<string> bools = new List<string>();
		[NonSerialized] Dictionary<int, string> states = new Dictionary<int, string>();
		[NonSerialized] List<(int layer, float at, AnimatorEvent e)> due = new List<(int, float, AnimatorEvent)>();
		[NonSerialized] float clock;

		public void SetTrigger(string name) => Enter(name);

		public void ResetTrigger(string name)
		{
		}

		public bool GetBool(string name) => bools.Contains(name);

		public void SetBool(string name, bool value)
		{
			if (GetBool(name) == value) return;
			if (value) bools.Add(name);
			else bools.Remove(name);
			Enter(name + (value ? "=true" : "=false"));
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(states.TryGetValue(layerIndex, out string s) ? s : "");

		void Enter(string on)
		{
			foreach (AnimatorTransition t in transitions.Where(t => t.on == on).ToArray())
				Enter(t);
		}

		void Enter(AnimatorTransition t)
		{
			states[t.layer] = t.state;
			due.RemoveAll(d => d.layer == t.layer);
			foreach (AnimatorEvent e in t.events)
				due.Add((t.layer, clock + e.after, e));
			foreach (Behaviour b in GetComponents<Behaviour>().Where(b => t.enable.Contains(b.GetType().Name)))
				b.enabled = true;
		}

		void OnEnable()
		{
			foreach (AnimatorTransition t in transitions.Where(t => t.on == "" && !states.ContainsKey(t.layer)).ToArray())
				Enter(t);
		}

		void OnDisable()
		{
			states.Clear();
			due.Clear();
		}

		void Update()
		{
			clock += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			foreach ((int layer, float at, AnimatorEvent e) d in due.Where(d => d.at <= clock).OrderBy(d => d.at).ToArray())
				if (due.Remove(d) && this)
					gameObject.SendMessage(d.e.send, d.e.arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
