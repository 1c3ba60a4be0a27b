// The host's part of the scene "GameRoomSinglePlayer": the main camera, an EventSystem, the game
// data a world panel leaves, and the GameController whose prefabsManager holds the scene's prefabs
// (all under Resources/Scenes/GameRoomSinglePlayer/).
using UnityEngine;
using UnityEngine.EventSystems;

public static class MatchScene
{
	public const string Folder = "Scenes/GameRoomSinglePlayer/";

	/// <summary>The scene's GameRoomPrefabsManager (six prefabs), for other game controllers.</summary>
	public static GameRoomPrefabsManager PrefabsManager => Resources.Load<GameRoomPrefabsManager>(Folder + "GameRoomPrefabsManager");

	/// <summary>Camera tagged MainCamera, an EventSystem, and Globals.gameDataDTO for the world.</summary>
	public static Camera Prepare(int worldId = 1)
	{
		GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraObject.AddComponent<Camera>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		Singleton<Globals>.instance.gameDataDTO = new GameDataDTO(worldId);
		return camera;
	}

	/// <summary>Prepare, then the scene's GameController (its Awake runs at once, Start on the next frame).</summary>
	public static GameController Load(int worldId = 1)
	{
		Prepare(worldId);
		return Object.Instantiate(Resources.Load<GameController>(Folder + "GameController"));
	}
}
