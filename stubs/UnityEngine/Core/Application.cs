// Stand-in for UnityEngine.Application (Unity engine); written from the game's calls.
// Settings: GAME_DATA_PATH (persistentDataPath, default <temp>/volleyball-data), GAME_LANGUAGE (a SystemLanguage
// name, default English), GAME_PLATFORM (a RuntimePlatform name, default Android). OpenURL and Quit are recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Every URL the game asked to open, in order.</summary>
		public static readonly List<string> openedUrls = new List<string>();

		/// <summary>True once the game called Quit.</summary>
		public static bool quitRequested;

		/// <summary>What the device reports; a test may set it.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		static T Setting<T>(string name, T fallback) where T : struct =>
			Enum.TryParse(Environment.GetEnvironmentVariable(name), true, out T v) ? v : fallback;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "volleyball-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage => Setting("GAME_LANGUAGE", SystemLanguage.English);

		public static RuntimePlatform platform => Setting("GAME_PLATFORM", RuntimePlatform.Android);


		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("[StandIn] Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("[StandIn] Application.Quit");
		}

		internal static void Reset()
		{
			openedUrls.Clear();
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
		}
	}
}
