// Stand-in for UnityEngine.PlayerPrefs (Unity engine); written from the game's calls.
// Kept in <persistentDataPath>/playerprefs.json, read when first needed and again when the path changes; written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, int> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		static Dictionary<string, int> Values
		{
			get
			{
				string file = FilePath;
				if (file != loadedFrom)
				{
					loadedFrom = file;
					values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}
}
