// Stand-in for INIParser (INI file reader); written from the game's calls. Reads "[section]" and
// "key=value" lines, trimmed and case-sensitive; the first occurrence of a key wins and any other
// line is ignored. A value that is missing or does not parse gives the default.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class INIParser
{
	readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

	// A file saved at persistentDataPath + the asset's name is read instead of the asset.
	public void Open(TextAsset asset)
	{
		Close();
		if (asset == null)
			return;
		string path = Application.persistentDataPath + asset.name;
		Dictionary<string, string> section = null;
		foreach (string rawLine in (File.Exists(path) ? File.ReadAllText(path) : asset.text).Split('\n'))
		{
			string line = rawLine.Trim().TrimStart('\uFEFF');
			int equals = line.IndexOf('=');
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				string name = line.Substring(1, line.Length - 2).Trim();
				if (!sections.TryGetValue(name, out section))
					sections.Add(name, section = new Dictionary<string, string>());
			}
			else if (section != null && equals > 0)
				section.TryAdd(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
		}
	}

	public void Close()
	{
		sections.Clear();
	}

	public bool IsSectionExists(string section)
	{
		return sections.ContainsKey(section);
	}

	public bool IsKeyExists(string section, string key)
	{
		return sections.ContainsKey(section) && sections[section].ContainsKey(key);
	}

	public string ReadValue(string section, string key, string defaultValue)
	{
		return IsKeyExists(section, key) ? sections[section][key] : defaultValue;
	}

	public int ReadValue(string section, string key, int defaultValue)
	{
		int value;
		return int.TryParse(ReadValue(section, key, ""), NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public double ReadValue(string section, string key, double defaultValue)
	{
		double value;
		return double.TryParse(ReadValue(section, key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
}
