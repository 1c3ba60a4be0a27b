// Stand-in for UnityEngine.UI.Dropdown (Unity engine); written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;

			public OptionData(string text) => this.text = text;
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		public List<OptionData> options { get; } = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();

		public void ClearOptions() => options.Clear();

		/// <summary>
		/// Only appends to the list; unlike Unity, no shown caption is refreshed afterwards.
		/// </summary>
		public void AddOptions(List<OptionData> options) => this.options.AddRange(options);
	}
}
