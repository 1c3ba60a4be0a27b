// The host's part of the scenes "TutorialBasics" and "TutorialSuperpowerUsage": the match scene's
// objects (camera, EventSystem, physics, court, players factory, HUD, on-screen controls, ball
// indicators) and the scene's controller (Resources/Scenes/<Scene>/<Controller>, kept inactive until
// the scene objects it holds are set, as a scene hands them over before Awake).
using UnityEngine;

public static class TutorialScene
{
	public static BasicTutorialGameController LoadBasics()
	{
		BasicTutorialGameController controller = Controller<BasicTutorialGameController>("TutorialBasics/BasicTutorialGameController");
		controller.screenInput = Input(controller.references);
		controller.playersFactory = Object.Instantiate(MatchScene.PrefabsManager.PlayersFactoryPrefab);
		controller.court = Court();
		controller.gameInterface = Interface();
		controller.scoreBoard = controller.gameInterface.ScoreBoard;
		controller.ballsIndicators = Object.Instantiate(MatchScene.PrefabsManager.BallsIndicatorManagerPrefab);
		controller.gameObject.SetActive(true);
		return controller;
	}

	public static SuperpowerUsageTutorialGameController LoadSuperpowerUsage()
	{
		SuperpowerUsageTutorialGameController controller = Controller<SuperpowerUsageTutorialGameController>("TutorialSuperpowerUsage/SuperpowerUsageTutorialGameController");
		controller.screenInput = Input(controller.references);
		controller.playersFactory = Object.Instantiate(MatchScene.PrefabsManager.PlayersFactoryPrefab);
		controller.court = Court();
		controller.gameInterface = Interface();
		controller.scoreBoard = controller.gameInterface.ScoreBoard;
		controller.ballsIndicator = Object.Instantiate(MatchScene.PrefabsManager.BallsIndicatorManagerPrefab);
		controller.gameObject.SetActive(true);
		return controller;
	}

	static T Controller<T>(string path) where T : Component
	{
		MatchScene.Prepare();
		Object.Instantiate(MatchScene.PrefabsManager.PhysicsManagerPrefab);
		return Object.Instantiate(Resources.Load<T>("Scenes/" + path));
	}

	// The scene's on-screen controls; the references point at their buttons.
	static ScreenInputManager Input(TutorialReferences references)
	{
		ScreenInputManager input = Object.Instantiate(MatchScene.PrefabsManager.ScreenInputManagerPrefab);
		references.hitButtonObject = input.transform.FindDeepChild("HitButton").gameObject;
		references.jumpButtonObject = input.transform.FindDeepChild("JumpButton").gameObject;
		references.superpowerButtonController = input.SuperPowerButton;
		return input;
	}

	static CourtZonesController Court()
	{
		return Object.Instantiate(Resources.Load<GameObject>("Courts/Court_1")).GetComponentInChildren<CourtZonesController>();
	}

	// The tutorial HUD shows its pause button only on a replay from the options.
	static GameUserInterface Interface()
	{
		GameUserInterface gameInterface = Object.Instantiate(MatchScene.PrefabsManager.GameUserInterfacePrefab);
		gameInterface.transform.FindDeepChild("PauseButton").gameObject.SetActive(false);
		return gameInterface;
	}
}
