// Stand-in for AATKitBinding (AATKit ad SDK's Unity binding); written from the game's calls. A
// placement has an ad once it is created and auto-reloading. What the game asked for is kept in
// the public static members below.
using System.Collections.Generic;
using UnityEngine;

public class AATKitBinding : MonoBehaviour
{
	public enum PlacementSize
	{
		Fullscreen,
		Rewarded
	}

	public static string CallbackObjectName;
	public static readonly List<AATKitConfiguration> Configurations = new List<AATKitConfiguration>();
	public static readonly Dictionary<string, PlacementSize> Placements = new Dictionary<string, PlacementSize>();
	public static readonly HashSet<string> AutoReloading = new HashSet<string>();
	public static readonly List<string> Shown = new List<string>();

	public static void Init(string gameObjectName, AATKitConfiguration configuration)
	{
		CallbackObjectName = gameObjectName;
		Configurations.Add(configuration);
	}

	public static string GetVersion()
	{
		return "stand-in";
	}

	public static void ReconfigureUsingConfiguration(AATKitConfiguration configuration)
	{
		Configurations.Add(configuration);
	}

	public static void CreatePlacement(string placementName, PlacementSize size)
	{
		Placements[placementName] = size;
	}

	public static void StartPlacementAutoReload(string placementName)
	{
		AutoReloading.Add(placementName);
	}

	public static bool HasAdForPlacement(string placementName)
	{
		return Placements.ContainsKey(placementName) && AutoReloading.Contains(placementName);
	}

	// The ad counts as watched: a rewarded placement sends OnUserEarnedIncentive(placementName) at
	// once to the GameObject named in Init.
	public static bool ShowPlacement(string placementName)
	{
		if (!HasAdForPlacement(placementName))
			return false;
		Shown.Add(placementName);
		if (Placements[placementName] == PlacementSize.Rewarded)
			GameObject.Find(CallbackObjectName).SendMessage("OnUserEarnedIncentive", placementName);
		return true;
	}
}
