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

		public T[] GetComponents<T>() => owner.GetComponents<T>();

		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

	}
}
