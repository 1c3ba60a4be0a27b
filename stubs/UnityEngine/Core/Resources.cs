// Stand-in for UnityEngine.Resources (Unity engine); written from the game's calls.
// Root: GAME_RESOURCES, or the folder "Resources" beside the running program. For a path "a/b" (any letter case):
// a prefab from a/b.prefab.json (see StandIn.PrefabLoader), a ScriptableObject from a/b.json (JsonUtility; when loaded
// without a type, the ScriptableObject type named like the file), a TextAsset from a/b.txt. Art (Sprite, Texture2D,
// Material, AudioClip, ...) is a blank placeholder named after the file. Each asset is made once and shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
			}
		}

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		internal static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			string name = path.Split('/').Last();
			bool any = type == typeof(Object), isComponent = typeof(Component).IsAssignableFrom(type);
			Object asset = null;
			if (any || isComponent || type == typeof(GameObject))
				asset = FromFile(path + ".prefab.json", file => PrefabLoader.Load(file, name));
			Type soType = typeof(ScriptableObject).IsAssignableFrom(type) ? type : any && asset == null ? PrefabLoader.TypeByName(name, typeof(ScriptableObject)) : null;
			if (asset == null && soType != null)
				asset = FromFile(path + ".json", file =>
				{
					Object so = (Object)Activator.CreateInstance(soType, true);
					so.name = name;
					JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
					return so;
				});
			if (asset == null && (any || type == typeof(TextAsset)))
				asset = FromFile(path + ".txt", file => new TextAsset(name, File.ReadAllText(file)));
			if (asset == null && !any && !isComponent && type != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(TextAsset))
			{
				string key = "art:" + type.FullName + ":" + path.ToLowerInvariant();
				if (!cache.TryGetValue(key, out asset) || !asset)
				{
					cache[key] = asset = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
					asset.name = name;
				}
			}
			if (asset is GameObject go && isComponent) return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object FromFile(string relative, Func<string, Object> make)
		{
			string file = Find(relative);
			if (file == null) return null;
			if (!cache.TryGetValue(file, out Object asset) || !asset) cache[file] = asset = make(file);
			return asset;
		}

		// The file at the relative path under Root, matching each part's letter case loosely; null if none.
		static string Find(string relative)
		{
			string dir = Root;
			foreach (string part in relative.Split('/'))
			{
				if (!Directory.Exists(dir)) return null;
				string exact = Path.Combine(dir, part);
				dir = File.Exists(exact) || Directory.Exists(exact) ? exact
					: Directory.EnumerateFileSystemEntries(dir).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null) return null;
			}
			return File.Exists(dir) ? dir : null;
		}

		internal static void Reset() => cache.Clear();
	}
}
