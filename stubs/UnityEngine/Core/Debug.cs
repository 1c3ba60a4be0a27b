// Stand-in for UnityEngine.Debug (Unity engine); written from the game's calls. Writes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			Console.WriteLine(prefix + (message ?? "Null"));
		}

		public static void Log(object message) => Write("", message);

		public static void LogError(object message) => Write("Error: ", message);

		public static void LogException(Exception exception) => Write("Exception: ", exception);

		public static void DrawLine(Vector3 start, Vector3 end) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
