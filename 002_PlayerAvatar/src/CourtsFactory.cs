/*
 * Chooses a court background from the world and the number of its levels completed. It then
 * instantiates that prefab from the Courts/ resources folder, activates it, and returns the
 * CourtZonesController on it or its children as the ICourt.
 */
using System;
using System.IO;
using Progress;
using UnityEngine;
using Worlds;

public class CourtsFactory
{
    private const string COURTS_PATH = "Courts/";

    public static ICourt LoadCourt(int worldId)
    {
        WorldData world = Singleton<WorldsManager>.instance.GetWorld(worldId);
		WorldProgress worldProgress = Singleton<WorldsProgress>.instance.GetWorldProgress(worldId);

        var courtName = world.GetBackground(worldProgress.LevelsCompleted);

        GameObject court = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Path.Combine(COURTS_PATH, courtName)));
        court.SetActive(true);
        return court.GetComponentInChildren<CourtZonesController>();
    }
}
