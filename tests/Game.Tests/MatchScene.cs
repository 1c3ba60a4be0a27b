// Left only for TutorialScene.cs (to be deleted with it): the match now loads its own scene
// (Resources/Scenes/GameRoomSinglePlayer/Scene.prefab.json).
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
}
