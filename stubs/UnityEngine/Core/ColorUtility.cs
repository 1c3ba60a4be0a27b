// Stand-in for UnityEngine.ColorUtility (Unity engine); written from the game's calls.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		static readonly Dictionary<string, string> named = new Dictionary<string, string>
		{
			["red"] = "#FF0000", ["cyan"] = "#00FFFF", ["blue"] = "#0000FF", ["darkblue"] = "#0000A0", ["lightblue"] = "#ADD8E6",
			["purple"] = "#800080", ["yellow"] = "#FFFF00", ["lime"] = "#00FF00", ["fuchsia"] = "#FF00FF", ["white"] = "#FFFFFF",
			["silver"] = "#C0C0C0", ["grey"] = "#808080", ["gray"] = "#808080", ["black"] = "#000000", ["orange"] = "#FFA500",
			["brown"] = "#A52A2A", ["maroon"] = "#800000", ["green"] = "#008000", ["olive"] = "#808000", ["navy"] = "#000080",
			["teal"] = "#008080", ["aqua"] = "#00FFFF", ["magenta"] = "#FF00FF",
		};

		// "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name; on failure the colour is (0,0,0,0).
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default;
			string s = htmlString?.Trim() ?? "";
			if (named.TryGetValue(s.ToLowerInvariant(), out string hex)) s = hex;
			if (!s.StartsWith("#")) return false;
			s = s.Substring(1);
			if (s.Length == 3 || s.Length == 4)
			{
				string wide = "";
				foreach (char ch in s) wide += new string(ch, 2);
				s = wide;
			}
			if (s.Length == 6) s += "FF";
			if (s.Length != 8 || !uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
			color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
			return true;
		}
	}
}
