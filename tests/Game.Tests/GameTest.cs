// Shared ground for the tests: every test starts on a fresh engine stand-in and an empty
// persistent-data folder, loads the scene it starts in, and plays it through its buttons.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string DataPath;

	protected GameTest(string scene = "LoadingScene")
	{
		DataPath = Path.Combine(Path.GetTempPath(), "volleyball-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
		StandIn.Host.Reset(scene);
		UnityEngine.Analytics.Analytics.RecordedEvents.Clear();
		StandIn.Android.JavaRegistry.Calls.Clear();
	}

	/// <summary>The saved player, as the game holds it.</summary>
	protected static PlayerData Player => Singleton<UserPreferences>.instance.playerData;

	/// <summary>A prefab the scene would hold, instantiated as the scene does.</summary>
	protected static GameObject Spawn(string resourcesPath)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(resourcesPath));
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static void Frames(int count = 1)
	{
		for (int i = 0; i < count; i++) StandIn.Host.Frame();
	}

	protected static void RunUntil(Func<bool> condition, float maxSeconds = 10f)
	{
		Assert.True(StandIn.Host.RunUntil(condition, maxSeconds), "condition not reached in " + maxSeconds + " s");
	}

	/// <summary>Loads a scene as the game does: its own objects come up as its roots.</summary>
	protected static void LoadScene(string scene)
	{
		SceneManager.LoadScene(scene);
	}

	/// <summary>The player data as saved on the device (read back from the save file).</summary>
	protected static PlayerData Saved()
	{
		Singleton<UserPreferences>.instance.Load();
		return Player;
	}

	/// <summary>A click on the Button of the named object under root.</summary>
	protected static void Click(Component root, string child) => Click(root.gameObject, child);

	protected static void Click(GameObject root, string child)
	{
		root.transform.FindDeepChild(child).GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>A finger down, up, or down and up a frame later on the named on-screen control.</summary>
	protected static void Press(string control) => Pointer(control, (IPointerDownHandler h, PointerEventData d) => h.OnPointerDown(d));

	protected static void Release(string control) => Pointer(control, (IPointerUpHandler h, PointerEventData d) => h.OnPointerUp(d));

	protected static void Tap(string control)
	{
		Press(control);
		Frames(1);
		Release(control);
	}

	static void Pointer<T>(string control, Action<T, PointerEventData> action)
	{
		action(Find<ScreenInputManager>().transform.FindDeepChild(control).GetComponent<T>(), new PointerEventData(Find<EventSystem>()));
	}

	/// <summary>Sets a field the game keeps private (static or not), where no scene or button reaches it.</summary>
	protected static void SetStatic(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
	}

	protected static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
	}

	protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	/// <summary>Puts a data file where the INI parser looks before the shipped one: persistentDataPath + the asset's name.</summary>
	protected void Override(string asset, string text)
	{
		File.WriteAllText(DataPath + asset, text);
		overrides.Add(DataPath + asset);
	}

	readonly System.Collections.Generic.List<string> overrides = new System.Collections.Generic.List<string>();

	public virtual void Dispose()
	{
		StandIn.Host.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
		overrides.ForEach(File.Delete);
	}
}
