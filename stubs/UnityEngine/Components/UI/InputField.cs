// Stand-in for UnityEngine.UI.InputField (Unity engine); written from the game's calls.
// onEndEdit is raised as the end of an edit would raise it: a test invokes it with the text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}
