// The start: does the host's part (Unity's) and no more. It sets the engine stand-in up, loads
// the first scene (LoadingScene, whose objects come up with it), runs frames until the game has
// left the loading scene, and prints where it went and the player's saved data.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        StandIn.Host.Reset();
        SceneManager.LoadScene("LoadingScene");
        bool left = StandIn.Host.RunUntil(() => SceneManager.GetActiveScene().name != "LoadingScene", 30f);
        StandIn.Host.Run(2f);

        PlayerData data = Singleton<UserPreferences>.instance.playerData;
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Player: \"" + data.playerName + "\", coins " + data.money + ", level " + data.xp.GetCurrentLevel());
        Console.WriteLine("Saved data: " + Application.persistentDataPath);
        return left ? 0 : 1;
    }
}
