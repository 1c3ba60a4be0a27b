/*
 * Pause overlay that registers with the back-button manager, then fades in and freezes game time
 * on Start. It restores normal time when destroyed. Its buttons reload the current scene or go to
 * MainMenu through LoadingCanvasController, and the back action fades the panel out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_PausePanel : MonoBehaviour, IBackAction
{
    #region Variables

    private CanvasPanelAnimation _panelAnimation;

    #endregion Variables



    #region Unity methods

    private void Awake()
    {
        _panelAnimation = GetComponent<CanvasPanelAnimation>();
        Singleton<Globals>.instance.backManager.RegisterObject(this);
    }

    private void Start()
    {
        _panelAnimation.FadeIn();
        // A timeScale of 0 stops scaled time; OnDestroy sets it back to 1, so any path that
        // destroys the panel also unpauses.
        Time.timeScale = 0;
    }

    #endregion Unity methods



    #region Button methods

    public void OnRestartButtonPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        GoToScene(SceneManager.GetActiveScene().name);
    }

    public void OnMenuButtonPressed()
    {
        Singleton<AudioController>.instance.ResetBackgroundLowPassFilter();
        Singleton<AudioController>.instance.Play("snd_button");
        GoToScene("MainMenu");
    }

    #endregion Button methods

    #region Pause action

    public void OnBackAction()
	{
		// Skipped while the panel is not interactable, so back presses during a fade play no extra
		// sound.
		if (_panelAnimation.Interactable)
		{
			Singleton<AudioController>.instance.Play("snd_button");
			_panelAnimation.FadeOut();
		}
    }

    #endregion Pause action

    #region Go to scene methods

    private void GoToScene(string sceneName)
    {
        LoadingCanvasController.LoadScene(sceneName);
    }

    #endregion Go to scene methods



    #region Unity methods

    private void OnDestroy()
    {
        Time.timeScale = 1.0f;
    }

    #endregion Unity methods
}
