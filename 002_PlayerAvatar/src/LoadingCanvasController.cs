/*
 * Covers scene changes with one canvas that persists across loads. The static LoadScene finds or
 * creates this canvas and calls StartLoadingCanvasAnimation, which shows it, blocks input and
 * either plays the fade-in or loads sceneName at once. After the new scene becomes active,
 * OnActiveSceneChanged triggers the fade-out and restores background volume.
 * OnAnimationSlideOutEnd then unlocks input, hides the canvas and raises OnLoadingAnimationEnd.
 * The animator's DefaultState bool is the shared flag that chooses between fading in and loading
 * straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Class for receiving animation events from the animation at the end of an animation and showing the loader.
/// </summary>
public class LoadingCanvasController : MonoBehaviour {

    /// <summary>
    /// Raised only from OnAnimationSlideOutEnd, after input is unlocked; it is null-checked because
    /// there may be no subscribers.
    /// </summary>
    public static Action OnLoadingAnimationEnd;
    public bool isAnimating = true;

    public Animator animator;
    private string sceneName;
    private GameObject blockingInputPanel;
    /// <summary>
    /// Static, so all instances share one indicator; there is at most one because spawning destroys
    /// the previous one first.
    /// </summary>
    private static GameObject loadingIndicator;

    private Canvas canvas;

	private void Awake () {
		
        this.canvas = GetComponent<Canvas> ();
        this.canvas.enabled = false;
        this.blockingInputPanel = this.transform.FindDeepChild("BlockingInputPanel").gameObject;

        // Kept alive across loads so this same instance can fade out once the new scene is active.
        DontDestroyOnLoad(this.gameObject);
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        BlockInput(true);
        ScaleUpContentOnTablets();

        // Starting in LoadingScene leaves the canvas shown with DefaultState false, so the next
        // StartLoadingCanvasAnimation skips the fade-in and loads directly.
        if (SceneManager.GetActiveScene().name == "LoadingScene") {
            animator.SetBool("DefaultState", false);
            this.isAnimating = true;
            this.canvas.enabled = true;
            BlockInput(true);
        }

        Image[] images = this.gameObject.GetComponentsInChildren<Image>();
        foreach (Image image in images) {
            if (image.name == "Logo") {
                Destroy(image);
                break;
            }
        }
	}

    private void ScaleUpContentOnTablets() {
        Vector2 referenceResolution = GetComponentInChildren<CanvasScaler>().referenceResolution;
        float referenceRatio = referenceResolution.x / referenceResolution.y;

        float currentRatio = (float)Screen.width / (float)Screen.height;
        // A screen narrower than the reference ratio enlarges Content by 1.4; e.g. a 1920x1080
        // reference (1.78) on a 2048x1536 screen (1.33).
        if (currentRatio < referenceRatio) { // Only scale up on tablets
            this.transform.FindDeepChild("Content").localScale = Vector3.one * 1.4f;
        }
    }

    private void OnActiveSceneChanged(Scene fromScene, Scene toScene) {
        if (toScene.name != "LoadingScene") {
            // FadeOut is not set while the animator is already in LoadingCanvasFadeOut or
            // DecideNewState.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("LoadingCanvasFadeOut")) {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DecideNewState")) {
                    animator.SetTrigger("FadeOut");
                }
            }

            // Marks the canvas as idle so the next transition plays the fade-in again.
            animator.SetBool("DefaultState", true);
            Singleton<AudioController>.instance.Play("snd_splashscreen_volleyball_out", null, false, false);
            Singleton<AudioController>.instance.SetBackgroundVolume(1.0f, 0.6f);
        }
    }

    public void StartLoadingCanvasAnimation(string scene) {
        this.isAnimating = true;
        this.canvas.enabled = true;
        BlockInput(true);
        this.sceneName = scene;

        // When idle, a leftover FadeOut trigger is cleared so it cannot compete with FadeIn, and
        // background volume is lowered. Otherwise the canvas is already covering the screen, so
        // loading starts immediately.
        if (animator.GetBool("DefaultState")) {
            animator.ResetTrigger("FadeOut");
            animator.SetTrigger("FadeIn");
            Singleton<AudioController>.instance.SetBackgroundVolume(0.2f, 0.2f);
            Singleton<AudioController>.instance.Play("snd_splashscreen_volleyball_in", null, true, false);
        } else {
            StartLoadingAsyncScene();
        }
    }

    public void StartLoadingAsyncScene() {
        // Uses the name stored by StartLoadingCanvasAnimation, so it must follow that call.
        SceneManager.LoadSceneAsync(sceneName);
        Console.Write(sceneName);
    }
		
	/// <summary>
	/// Called from an animation, when the slide out has ended and the canvas should be hidden
	/// </summary>
    public void OnAnimationSlideOutEnd() {
        // Input is unlocked and the canvas is hidden before subscribers are notified.
        this.isAnimating = false;
        UnlockInput();

        if (OnLoadingAnimationEnd != null) {
            OnLoadingAnimationEnd();
        }
    }

    private void BlockInput(bool blocking) {
        this.blockingInputPanel.gameObject.SetActive(blocking);
    }

    public void UnlockInput() {
        BlockInput(false);
        this.canvas.enabled = false;
    }

    public void SpawnLoadingIndicator() {
        if (SceneManager.GetActiveScene().name != "LoadingScene") {
            DestroyLoadingIndicator ();

            // Moves the indicator 180 units below its parent's origin and keeps its x position.
            float verticalPosition = -180f;
            loadingIndicator = Instantiate(Resources.Load("LoadingIndicatorBrightCanvas")) as GameObject;
            LoadingIndicatorController loadingIndicatorController = loadingIndicator.GetComponentInChildren<LoadingIndicatorController>();
            RectTransform indicatorTransform = loadingIndicatorController.GetComponent<RectTransform>();
            loadingIndicatorController.SetIndicatorAppearance(true, 1f);
            indicatorTransform.localPosition = new Vector2(indicatorTransform.localPosition.x, verticalPosition);
            // The indicator outlives scene loads until DestroyLoadingIndicator removes it.
            DontDestroyOnLoad (loadingIndicator);
        }
    }

    public void DestroyLoadingIndicator () {
        if (loadingIndicator != null) {
            // Destroys the whole hierarchy the indicator belongs to, then clears the reference so
            // a repeat call does nothing.
            Destroy(loadingIndicator.transform.root.gameObject);
            loadingIndicator = null;
        }
    }

    public void ReloadScene() {
        // Reloads the current scene by name through the normal transition.
        StartLoadingCanvasAnimation(SceneManager.GetActiveScene().name);
    }

    public static void LoadScene(string sceneName) {
        LoadingCanvasController loadingCanvas = FindObjectOfType<LoadingCanvasController> ();
        // If no instance exists, one is created from the LoadingCanvas resource. If that resource
        // is also missing, the scene loads without any transition.
        if (loadingCanvas == null) {
            LoadingCanvasController loadingCanvasPrefab = Resources.Load <LoadingCanvasController> ("LoadingCanvas");
            if (loadingCanvasPrefab != null) {
                loadingCanvas = Instantiate<LoadingCanvasController> (loadingCanvasPrefab);
            }
        }

        if (loadingCanvas != null) {
            loadingCanvas.StartLoadingCanvasAnimation (sceneName);
        } else {
            SceneManager.LoadSceneAsync (sceneName);
        }
    }
}
