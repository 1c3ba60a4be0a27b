// Stand-in for UnityEngine.Object (Unity engine); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal static readonly Dictionary<int, WeakReference<Object>> byId = new Dictionary<int, WeakReference<Object>>();
		internal readonly int instanceId;
		internal bool destroyed, dying;
		string objectName = "";

		public Object()
		{
			instanceId = --nextId;
			lock (byId) byId[instanceId] = new WeakReference<Object>(this);
		}

		~Object() { lock (byId) byId.Remove(instanceId); }

		public virtual string name { get => objectName; set => objectName = value ?? ""; }

		public int GetInstanceID() => instanceId;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public override int GetHashCode() => instanceId;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj) Host.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.sceneData = SceneManagement.SceneManager.dontDestroyScene;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);

		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static Object[] FindObjectsOfType(Type type)
		{
			// Asking for Object itself also takes this branch, so this stub returns only active
			// GameObjects, whereas Unity also returns components and other loaded objects.
			if (typeof(GameObject).IsAssignableFrom(type))
				return Host.liveObjects.Where(g => g.activeInHierarchy).ToArray();
			return Host.liveComponents.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}
}
