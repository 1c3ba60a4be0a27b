// Stand-in for UnityEngine.GameObject (Unity engine); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal SceneData sceneData;
		bool active = true;
		Transform tf;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false, components.Contains(typeof(RectTransform)))
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool template, bool rect = false)
		{
			this.name = name;
			this.template = template;
			tf = rect ? new RectTransform() : new Transform();
			tf.gameObject = this;
			components.Add(tf);
			if (!template)
			{
				sceneData = SceneManager.activeScene;
				Host.Register(this);
			}
		}

		public Transform transform => tf;

		public GameObject gameObject => this;

		public bool activeSelf { get => active; internal set => active = value; }

		public bool activeInHierarchy => !template && !destroyed && !dying && active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Any string is stored as the tag here, and CompareTag only compares strings, so a tag the
		/// project never defined just compares unequal. Unity instead reports an error for an
		/// undefined tag.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Refresh(this);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
			if (componentType == typeof(RectTransform))
				return tf as RectTransform ?? ReplaceTransform();
			Component c = Attach(componentType);
			if (!template)
			{
				Host.Register(c);
				Host.Refresh(c);
			}
			return c;
		}

		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		RectTransform ReplaceTransform()
		{
			RectTransform rt = new RectTransform { gameObject = this, parentTf = tf.parentTf };
			rt.CopyValues(tf);
			if (rt.parentTf != null) rt.parentTf.children[rt.parentTf.children.IndexOf(tf)] = rt;
			rt.children.AddRange(tf.children);
			foreach (Transform c in rt.children) c.parentTf = rt;
			components[components.IndexOf(tf)] = rt;
			tf.destroyed = true;
			return (RectTransform)(tf = rt);
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c)).ToArray();

		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

		public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			// This only checks each object's own activeSelf, starting with the object the search
			// is called on. An active object under an inactive parent is therefore still searched.
			// Unity skips objects that are inactive in the hierarchy unless includeInactive is
			// true.
			if (!includeInactive && !go.activeSelf) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.tf.children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tf; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy || t.gameObject.template)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}

		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= Host.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.liveObjects.ToArray())
				if (go.name == path[0] && go.activeInHierarchy && (!name.StartsWith("/") || go.tf.parent == null))
				{
					Transform t = path.Length == 1 ? go.tf : go.tf.Find(string.Join("/", path.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
	}
}
