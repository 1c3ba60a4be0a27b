// Part of the Unity engine stand-in: the host's frame loop and object lifecycle (what the engine does between the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Host
	{
		/// <summary>Exceptions thrown by game callbacks (logged and swallowed, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static readonly List<GameObject> liveObjects = new List<GameObject>();
		internal static readonly List<Component> liveComponents = new List<Component>();
		static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool inFrame;

		/// <summary>Destroys everything and starts again in one empty scene (between tests).</summary>
		public static void Reset(string sceneName = "LoadingScene")
		{
			for (int pass = 0; pass < 10 && liveObjects.Count > 0; pass++)
				foreach (GameObject go in liveObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			liveObjects.Clear();
			liveComponents.Clear();
			pendingDestroys.Clear();
			Scheduler.Clear();
			Exceptions.Clear();
			inFrame = false;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			// The random state is seeded with 0 on every reset, so runs repeat, whereas Unity
			// seeds it differently at each start.
			UnityEngine.Random.InitState(0);
			SceneManager.Reset(sceneName);
		}

		/// <summary>One engine frame: fixed steps (FixedUpdate, 2D physics), Start, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.unscaledDeltaTime = deltaTime;
				Time.unscaled += deltaTime;
				Time.scaledDelta = deltaTime * Time.timeScale;
				Time.scaledTime += Time.scaledDelta;
				SceneManager.ActivatePending(false);
				RunStarts();
				// Catches up every fixed step owed, however many; Unity caps one frame's catch-up
				// by Time.maximumDeltaTime, so a long deltaTime here runs more FixedUpdate and
				// physics steps than it would there.
				while (Time.fixedTimeV + Time.fixedDeltaTime <= Time.scaledTime + 1e-6)
				{
					Time.fixedTimeV += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try
					{
						Broadcast("FixedUpdate");
						try { Physics2D.Simulate(Time.fixedDeltaTime); }
						catch (Exception e) { Report(e); }
						Scheduler.Resume(Scheduler.Phase.Fixed);
					}
					finally { Time.inFixedStep = false; }
					RunStarts();
				}
				RunStarts();
				Broadcast("Update");
				Scheduler.Resume(Scheduler.Phase.Update);
				Broadcast("LateUpdate");
				Scheduler.Resume(Scheduler.Phase.EndOfFrame);
				Object[] due = pendingDestroys.Where(d => d.due <= Time.scaledTime + 1e-6).Select(d => d.obj).ToArray();
				pendingDestroys.RemoveAll(d => d.due <= Time.scaledTime + 1e-6);
				foreach (Object obj in due) DestroyNow(obj);
				SceneManager.ActivatePending(true);
				// As on a device, the application's first frame ends with OnApplicationPause(false).
				if (Time.frameCount == 1) Pause(false);
				Input.EndFrame();
			}
			finally { inFrame = false; }
		}

		/// <summary>Runs frames of 1/60 s for the given simulated time.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += 1f / 60f) Frame();
		}

		/// <summary>Runs frames of 1/60 s until cond holds (checked before each frame); false if maxSeconds passed first.</summary>
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			for (float t = 0f; t < maxSeconds; t += 1f / 60f)
			{
				if (cond()) return true;
				Frame();
			}
			return cond();
		}

		/// <summary>Tells every live component the application was paused or resumed (OnApplicationPause).</summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in liveComponents.ToArray())
				if (c.live && FindMethod(c.GetType(), "OnApplicationPause", 1) is MethodInfo m) Invoke(c, m, new object[] { paused });
		}

		/// <summary>Calls the named method (private too, 0 or 1 parameter) on c; false when c has none. Exceptions are reported.</summary>
		public static bool Send(Component c, string methodName, object value = null)
		{
			MethodInfo m = (value != null ? FindMethod(c.GetType(), methodName, 1) : null) ?? FindMethod(c.GetType(), methodName, 0) ?? FindMethod(c.GetType(), methodName, 1);
			if (m == null) return false;
			Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
			return methods[(type, name, parameters)] = found;
		}

		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) Scheduler.Start(mb, routine, m.Name);
			}
			catch (Exception e) { Report(e); }
		}

		static void Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m != null) Invoke(c, m, null);
		}

		static void Broadcast(string message)
		{
			foreach (Component c in liveComponents.ToArray())
				if (c.live && c.started && !c.destroyed) Call(c, message);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				Component[] pending = liveComponents.Where(c => c.live && !c.started).ToArray();
				if (pending.Length == 0) return;
				foreach (Component c in pending)
					if (c.live && !c.started && !c.destroyed)
					{
						c.started = true;
						Call(c, "Start");
					}
			}
		}

		internal static void Register(GameObject go) => liveObjects.Add(go);

		internal static void Register(Component c) => liveComponents.Add(c);

		// Brings every component under go in line with its active state (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in Subtree(go).SelectMany(g => g.components).ToArray()) Refresh(c);
		}

		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.gameObject.template) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				active = c.gameObject.activeInHierarchy && !c.destroyed;
			}
			bool live = active && (!(c is Behaviour b) || b.enabled);
			if (live != c.live)
			{
				c.live = live;
				Call(c, live ? "OnEnable" : "OnDisable");
			}
			if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go) => new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Subtree(t.gameObject)));

		internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.scaledTime + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed || obj.dying) return;
			obj.dying = true;
			if (obj is GameObject go)
			{
				GameObject[] all = Subtree(go).ToArray();
				Refresh(go);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken) Call(c, "OnDestroy");
				go.transform.parentTf?.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					liveObjects.Remove(g);
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						liveComponents.Remove(c);
						c.destroyed = true;
					}
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c.live) Call(c, "OnDisable");
				c.live = false;
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c.awoken) Call(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				liveComponents.Remove(c);
				c.destroyed = true;
			}
			else if (!(obj is Component)) obj.destroyed = true;
			obj.dying = false;
		}
	}
}
