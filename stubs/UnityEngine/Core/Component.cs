// Stand-in for UnityEngine.Component (Unity engine); written from the game's calls.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, live, started;

		public GameObject gameObject { get => owner; internal set => owner = value; }

		public Transform transform => owner.transform;

		public override string name { get => owner.name; set => owner.name = value; }

		public string tag { get => owner.tag; set => owner.tag = value; }

		public bool CompareTag(string tag) => owner.CompareTag(tag);

		public Component GetComponent(Type type) => owner.GetComponent(type);

		public T GetComponent<T>() => owner.GetComponent<T>();

		public Component[] GetComponents(Type type) => owner.GetComponents(type);

		public T[] GetComponents<T>() => owner.GetComponents<T>();

		public Component GetComponentInChildren(Type type, bool includeInactive = false) => owner.GetComponentInChildren(type, includeInactive);

		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => owner.GetComponentsInChildren(type, includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		public Component GetComponentInParent(Type type) => owner.GetComponentInParent(type);

		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

	}
}
