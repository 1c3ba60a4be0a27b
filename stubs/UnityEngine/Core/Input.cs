// Stand-in for UnityEngine.Input (Unity engine); written from the game's calls.
// A test drives it: PressKey (down for the next frame, held until ReleaseKey), ReleaseKey (up for the next frame), SetTouches.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKey(KeyCode key) => held.Contains(key);

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		public static int touchCount => current.Length;

		public static Touch[] touches => (Touch[])current.Clone();

		public static Touch GetTouch(int index) => current[index];

		public static void PressKey(KeyCode key)
		{
			if (held.Add(key)) down.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
		}

		/// <summary>The touches reported from now on, until set again (SetTouches() for none).</summary>
		public static void SetTouches(params Touch[] touches) => current = touches;

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
			current = new Touch[0];
			multiTouchEnabled = true;
		}
	}
}
