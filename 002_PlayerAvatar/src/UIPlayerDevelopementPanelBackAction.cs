/*
 * Handles the back action of the player development scene by playing a sound and loading the main
 * menu only once, and registers with the back manager only when the super power tutorial is off.
 */
using UnityEngine;

public class UIPlayerDevelopementPanelBackAction : MonoBehaviour, IBackAction {
	bool isSceneChanging = false;
	void Awake () {
		if (!Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial) {
			Singleton<Globals>.instance.backManager.RegisterObject (this);
		}
	}
	
	public void OnBackAction()
	{
		if (!isSceneChanging)
		{
			Singleton<AudioController>.instance.Play ("snd_button");
			LoadingCanvasController.LoadScene("MainMenu");
			isSceneChanging = true;
		}
	}

	public void ForceBackAction()
	{
		Singleton<Globals>.instance.backManager.InvokeBackAction();
	}
}
