// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine); written from the game's calls.
// Loading a scene destroys the old scene's roots (not those kept by DontDestroyOnLoad), makes the new scene active,
// creates the objects the scene holds and raises activeSceneChanged, then sceneLoaded. What a scene holds ships as one
// prefab, Resources/Scenes/<Scene>/Scene.prefab.json: its children (with their inspector values and the links between
// them, "#Child/...") become the scene's root objects, each woken (Awake, OnEnable) as a root, as Unity does.
// LoadScene called inside a frame takes effect at that frame's end (as in Unity); outside a frame, at once.
// LoadSceneAsync takes effect at the start of the next frame.
using System.Collections.Generic;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static SceneData activeScene = new SceneData("LoadingScene");
		internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
		static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene() => new Scene(activeScene);

		public static void LoadScene(string sceneName)
		{
			if (Host.inFrame) pending.Add((sceneName, null));
			else Load(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			pending.Add((sceneName, op));
			return op;
		}

		// At a frame's start the async loads asked before it; at its end the plain loads asked during it.
		internal static void ActivatePending(bool endOfFrame)
		{
			foreach (var p in pending.ToArray())
				if ((p.op == null) == endOfFrame)
				{
					pending.Remove(p);
					Load(p.name);
					if (p.op != null) p.op.isDone = true;
				}
		}

		static void Load(string sceneName)
		{
			Scene old = GetActiveScene();
			foreach (GameObject root in old.GetRootGameObjects()) Host.DestroyNow(root);
			activeScene = new SceneData(sceneName);
			Scene loaded = GetActiveScene();
			CreateObjects(sceneName);
			Debug.Log("[StandIn] Scene loaded: " + sceneName);
			try { activeSceneChanged?.Invoke(old, loaded); }
			catch (System.Exception e) { Host.Report(e); }
			try { sceneLoaded?.Invoke(loaded, LoadSceneMode.Single); }
			catch (System.Exception e) { Host.Report(e); }
		}

		static void CreateObjects(string sceneName)
		{
			GameObject held = Resources.Load<GameObject>("Scenes/" + sceneName + "/Scene");
			if (held == null) return;
			bool active = held.activeSelf;
			held.activeSelf = false;
			GameObject holder = (GameObject)Object.Instantiate(held);
			held.activeSelf = active;
			var roots = new List<(GameObject go, bool active)>();
			foreach (Transform child in holder.transform.children.ToArray())
			{
				roots.Add((child.gameObject, child.gameObject.activeSelf));
				child.gameObject.activeSelf = false;
				child.SetParent(null, false);
			}
			Host.DestroyNow(holder);
			foreach (var root in roots) root.go.SetActive(root.active);
		}

		internal static void Reset(string sceneName)
		{
			pending.Clear();
			activeScene = new SceneData(sceneName);
			sceneLoaded = null;
			activeSceneChanged = null;
		}
	}
}
