// Shared ground for the tests: every test starts on a fresh engine stand-in and an empty
// persistent-data folder, and does the host's part of a scene by creating its objects.
using System;
using System.IO;
using UnityEngine;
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

	protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	public virtual void Dispose()
	{
		StandIn.Host.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
