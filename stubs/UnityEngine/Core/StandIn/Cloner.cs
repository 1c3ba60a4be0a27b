// Part of the Unity engine stand-in: Object.Instantiate. Copies a GameObject tree component by component, field by field:
// references into the copied tree point at the copies; [Serializable] objects, lists and arrays are copied deep;
// delegates, and values of other classes (dictionaries, ...), keep the new component's own initial value; inside a
// copied [Serializable] object they (and types) are shared with the original.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
	internal static class Cloner
	{
		static readonly object Keep = new object();
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CopyTemplate(source, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.localPosition = position.Value;
				root.transform.localRotation = rotation.Value;
			}
			root.transform.SetParent(parent, worldSpace);
			foreach (GameObject go in Host.Subtree(root))
			{
				go.template = false;
				Host.Register(go);
				foreach (Component c in go.components)
					if (!(c is Transform)) Host.Register(c);
			}
			if (parent == null) root.sceneData = SceneManager.activeScene;
			Host.Refresh(root);
			return (Object)map[original];
		}

		// A copy of the tree that is still a template: nothing registered, nothing woken (a prefab inside a prefab).
		internal static GameObject CopyTemplate(GameObject source, Dictionary<object, object> map = null)
		{
			map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			return root;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true, source.transform is RectTransform) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			copy.transform.CopyValues(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component added = copy.Attach(c.GetType());
					if (c is Behaviour b) ((Behaviour)added).enabled = b.enabled;
					map[c] = added;
				}
			foreach (Transform child in source.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentTf = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		internal static bool IsEngineBase(Type t) => engineBases.Contains(t);

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool share = false)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
			{
				object v = Copy(f.GetValue(source), map);
				if (v != Keep) f.SetValue(target, v);
				else if (share) f.SetValue(target, f.GetValue(source));
			}
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			// A null field stays null here, while Unity's serializer gives a null field of a
			// [Serializable] class a new instance in the copy.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (v is Delegate) return Keep;
			// A plain object reached twice maps to one copy, so shared references stay shared in
			// the clone; Unity's serializer gives each field its own copy of a [Serializable]
			// object.
			if (map.TryGetValue(v, out object done)) return done;
			Type type = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++)
				{
					object e = Copy(a.GetValue(i), map);
					copy.SetValue(e == Keep ? null : e, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[v] = copy;
				foreach (object item in (IList)v)
				{
					object e = Copy(item, map);
					if (e != Keep) copy.Add(e);
				}
				return copy;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true) return Keep;
			object obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			map[v] = obj;
			CopyFields(v, obj, map, true);
			return obj;
		}
	}
}
