// Stand-in for UnityEngine.Material (Unity engine); written from the game's calls. Holds the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal Material() { }

		public Material(Material source)
		{
			name = source.name;
			values = new Dictionary<string, object>(source.values);
		}

		public void SetFloat(string name, float value) => values[name] = value;

		public void SetColor(string name, Color value) => values[name] = value;
	}
}
