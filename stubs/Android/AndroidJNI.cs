// Stand-in for UnityEngine.AndroidJNI (Unity engine); written from the game's calls. Handles stand
// for names; a static field is read from the Java-side stand-in of its class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		static readonly List<string> names = new List<string>();

		static IntPtr Handle(string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return (IntPtr)(names.IndexOf(name) + 1);
		}

		public static IntPtr FindClass(string name)
		{
			return Handle(name.Replace('/', '.'));
		}

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			return Handle(name);
		}

		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
		{
			return new AndroidJavaClass(names[(int)clazz - 1]).GetStatic<int>(names[(int)fieldID - 1]);
		}
	}
}
