// Part of the Unity engine stand-in: reads a prefab written as JSON (Resources/<path>.prefab.json) into an inactive
// template kept off-scene (no Awake, no Update, not found by FindObjectOfType); Instantiate makes the live copies.
//
// A node (the file is the root node):
// {
//   "name": "Panel",                    root default: the file's name
//   "active": true,                     activeSelf, default true
//   "tag": "Player", "layer": 8,        layer: a number or a layer name ("Ground")
//   "position": [x, y, z],              local position; "rotation": z degrees or [x, y, z] Euler; "scale": [x, y, z] or a number
//   "components": [ { "type": "Image", "enabled": true, "fields": { "sprite": "@Sprites/Ball", ... } } ],
//   "children": [ node, ... ]
// }
// A node with "prefab": "Some/Path" is a copy of that prefab (a prefab instance, as a scene holds one); its own "name",
// "active", "tag", "layer", "position", ... override the prefab's, a "components" entry sets fields of the prefab's
// component of that type (or adds one), and "children" are added to the prefab's; a child node named as one of the
// prefab's own children (with no "prefab") overrides that child instead, the same way.
// "type": a simple or full type name from any loaded assembly (the game's too). A "RectTransform" entry gives the node
// a RectTransform and sets its values ("sizeDelta", "anchoredPosition", "pivot", "anchorMin", ...); "Transform" sets the
// plain one. "fields": fields (public or private, inherited too) or settable properties, by name. Values: JSON converted
// to the member's type: numbers, strings, enums by name or number, vectors [x, y(, z)] or {"x":..}, colours [r, g, b(, a)]
// or "#RRGGBB", [Serializable] objects as JSON objects (set member by member, the same way), lists and arrays as arrays.
// References to objects: "#" = the root, "#Child/Sub" = that GameObject (or its component of the member's type),
// "#Child/Sub:Image" = that component, "@Some/Path" = Resources.Load("Some/Path", member type), null = none.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	internal static class PrefabLoader
	{
		static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();
		static readonly JsonSerializer serializer = JsonSerializer.Create(JsonUtility.settings);
		static bool gameLoaded;

		internal static GameObject Load(string file, string name)
		{
			try
			{
				List<(object, JObject)> pending = new List<(object, JObject)>();
				GameObject root = Build(JObject.Parse(File.ReadAllText(file)), name, pending);
				foreach ((object target, JObject fields) in pending)
					foreach (JProperty p in fields.Properties()) Set(target, p.Name, p.Value, root);
				return root;
			}
			catch (Exception e) when (!(e is InvalidDataException))
			{
				throw new InvalidDataException(file + ": " + e.Message, e);
			}
		}

		internal static Type TypeByName(string name, Type baseType)
		{
			if (types.TryGetValue((name, baseType), out Type found)) return found;
			if (!gameLoaded)
			{
				gameLoaded = true;
				try { Assembly.Load("Game"); } catch (IOException) { }
			}
			List<Type> candidates = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.Where(t => baseType.IsAssignableFrom(t) && (t.FullName == name || t.Name == name)).ToList();
			return types[(name, baseType)] = candidates.FirstOrDefault(t => t.FullName == name) ?? candidates.FirstOrDefault();
		}

		static GameObject Build(JObject node, string name, List<(object, JObject)> pending, GameObject existing = null)
		{
			JObject[] components = (node["components"] as JArray)?.Cast<JObject>().ToArray() ?? new JObject[0];
			GameObject go = existing ?? (node["prefab"] is JToken nested
				? Cloner.CopyTemplate(Resources.Load<GameObject>((string)nested) ?? throw new InvalidDataException("no prefab " + nested))
				: new GameObject(name, true, components.Any(c => ((string)c["type"]).EndsWith("RectTransform"))));
			go.name = (string)node["name"] ?? go.name;
			go.activeSelf = (bool?)node["active"] ?? go.activeSelf;
			go.tag = (string)node["tag"] ?? go.tag;
			if (node["layer"] != null) go.layer = node["layer"].Type == JTokenType.String ? LayerMask.NameToLayer((string)node["layer"]) : (int)node["layer"];
			Transform t = go.transform;
			if (node["position"] != null) t.localPosition = node["position"].ToObject<Vector3>(serializer);
			if (node["rotation"] is JToken r) t.localRotation = r.Type == JTokenType.Array ? Quaternion.Euler(r.ToObject<Vector3>(serializer)) : Quaternion.Euler(0, 0, (float)r);
			if (node["scale"] is JToken s) t.localScale = s.Type == JTokenType.Array ? new Vector3((float)s[0], (float)s[1], s.Count() > 2 ? (float)s[2] : 1f) : Vector3.one * (float)s;
			HashSet<Component> listed = new HashSet<Component> { t };
			foreach (JObject entry in components)
			{
				string typeName = (string)entry["type"];
				Type type = TypeByName(typeName, typeof(Component)) ?? throw new InvalidDataException("no component type " + typeName);
				Component c = typeof(Transform).IsAssignableFrom(type) ? t
					: go.components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
				listed.Add(c);
				if (entry["enabled"] != null) ((Behaviour)c).enabled = (bool)entry["enabled"];
				if (entry["fields"] is JObject fields) pending.Add((c, fields));
			}
			foreach (JObject child in (node["children"] as JArray)?.Cast<JObject>() ?? new JObject[0])
			{
				Transform own = (existing != null || node["prefab"] != null) && child["prefab"] == null ? t.Find((string)child["name"] ?? "") : null;
				if (own != null)
				{
					Build(child, null, pending, own.gameObject);
					continue;
				}
				Transform ct = Build(child, "GameObject", pending).transform;
				ct.parentTf = t;
				t.children.Add(ct);
			}
			return go;
		}

		static void Set(object target, string name, JToken value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				if (t.GetField(name, flags) is FieldInfo f)
				{
					f.SetValue(target, Convert(value, f.FieldType, root, f.GetValue(target)));
					return;
				}
				if (t.GetProperty(name, flags) is PropertyInfo p && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType, root, p.CanRead ? p.GetValue(target) : null));
					return;
				}
			}
			throw new InvalidDataException(target.GetType().Name + " has no field " + name);
		}

		static object Convert(JToken value, Type type, GameObject root, object existing)
		{
			if (value.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) return Reference((string)value, type, root);
			Type element = UnityContractResolver.ElementType(type);
			if (element != null && value is JArray items)
			{
				object[] converted = items.Select(x => Convert(x, element, root, null)).ToArray();
				IList list = type.IsArray ? Array.CreateInstance(element, converted.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < converted.Length; i++)
					if (type.IsArray) list[i] = converted[i];
					else list.Add(converted[i]);
				return list;
			}
			if (value is JObject fields && UnityContractResolver.IsPlainClass(type) && type.Namespace?.StartsWith("System") != true)
			{
				object target = existing ?? Activator.CreateInstance(type, true);
				foreach (JProperty p in fields.Properties()) Set(target, p.Name, p.Value, root);
				return target;
			}
			return value.ToObject(type, serializer);
		}

		static Object Reference(string text, Type type, GameObject root)
		{
			if (text.StartsWith("@")) return Resources.Load(text.Substring(1), type);
			if (!text.StartsWith("#")) throw new InvalidDataException("a reference starts with # or @: " + text);
			string[] parts = text.Substring(1).Split(':');
			Transform t = parts[0] == "" ? root.transform : root.transform.Find(parts[0]) ?? throw new InvalidDataException("no object " + parts[0]);
			if (parts.Length > 1) return t.GetComponent(TypeByName(parts[1], typeof(Component)) ?? throw new InvalidDataException("no component type " + parts[1]));
			return type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : t.GetComponent(type);
		}
	}
}
