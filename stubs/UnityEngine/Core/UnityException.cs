// Stand-in for UnityEngine.UnityException (Unity engine); written from the game's calls.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
