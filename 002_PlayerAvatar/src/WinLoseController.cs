/*
 * Presents the end-of-match result. PlayerWon or PlayerLost stores the player and prize data,
 * creates the result canvas with its button callbacks wired, zooms the camera in, and starts a
 * timed coroutine that reveals panels, ribbons and buttons, while playing the match sound and
 * silencing the background music. SetScore works only after one of those calls, because it needs
 * the canvas they create. Animation callbacks start a follow-up animation once the first clip
 * ends, matched against the clip name kept in playerAnimationName. Button handlers play a click
 * sound and load a scene, and the watch-ad button shows a video ad whose reward callback doubles
 * the money prize and refreshes the panel.
 */
using System.Collections;
using PlayerAvatar;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class WinLoseController : MonoBehaviour
{
	private Player player;
	private WinLoseCanvas winLoseCanvas;
	/// <summary>
	/// Holds the name returned by the last win or lose animation, so that completion callbacks
	/// start the follow-up animation only when that clip ends.
	/// </summary>
	private string playerAnimationName;
	/// <summary>
	/// Set in Awake; this offset from the player's position is where the lose shadow is placed.
	/// </summary>
	private Vector3 loseShadowOffset;
	public GameObject winRibbonPrefab;
	public GameObject loseRibbonPrefab;
	public GameObject winLoseCanvasPrefab;
	public GameObject loseShadowPrefab;
	/// <summary>
	/// Scene loaded by the continue button; it defaults to the main menu and can be changed through
	/// SetContinueSceneName.
	/// </summary>
	private string continueSceneName = "MainMenu";
	/// <summary>
	/// Height above the player's position at which both win and lose ribbons are spawned.
	/// </summary>
	private float ribbonVerticalOffset = 2.3f;
	private PrizeDataDTO prizeDataDTO;
	private bool disableShowAdButton;
	public Player Player
	{
		get { return player; }
		set { player = value; }
	}
	void Awake()
	{
		loseShadowOffset = new Vector3(-0.09f, 1.21f, 0.0f);
	}
	public void PlayerLost ( Player player, PrizeDataDTO prizeDataDTO )
	{
		Player = player;
		this.prizeDataDTO = prizeDataDTO;
		CreateWinLoseCanvas();
		ZoomInCamera();
		StartCoroutine (PlayerLostEventsController ());
		Singleton<AudioController>.instance.Play("snd_match_lose");
        Singleton<AudioController>.instance.SetBackgroundVolume(0f,0.3f);
    }

	/// <summary>
	/// Buttons are enabled and tweened in at once, and the panel, shadow, ribbon, animation and
	/// button appearances follow on a fixed schedule: 1 + 0.2 + 0.1 + 0.2 + 0.2 = 1.7 seconds in
	/// total.
	/// </summary>
	IEnumerator PlayerLostEventsController()
	{
		winLoseCanvas.menuButton.EnableButton ();
		winLoseCanvas.menuButton.AppearButtonTween (0f);
		winLoseCanvas.restartButton.EnableButton ();
		winLoseCanvas.restartButton.AppearButtonTween (0f);

		yield return new WaitForSeconds (1f);

		winLoseCanvas.AppearLosePanel ();

		yield return new WaitForSeconds (0.2f);

		CreateLoseShadow ();

		yield return new WaitForSeconds (0.1f);

		// Reads the Player property, so Player must still be set when the coroutine reaches this
		// step, about 1.3 seconds after it starts.
		CreateLoseRibbon (Player.transform.position + Vector3.up * ribbonVerticalOffset);

		AnimateLosePlayer ();

		yield return new WaitForSeconds (0.2f);

		winLoseCanvas.menuButton.AppearButton ();

		yield return new WaitForSeconds (0.2f);

		winLoseCanvas.restartButton.AppearButton ();
	}

	public void PlayerWon ( Player player, PrizeDataDTO prizeDataDTO )
	{
		Player = player;
		this.prizeDataDTO = prizeDataDTO;
		CreateWinLoseCanvas();
		ZoomInCamera();
		StartCoroutine (PlayerWonEventsController ());
		Singleton<AudioController>.instance.Play("snd_match_win");
        Singleton<AudioController>.instance.SetBackgroundVolume(0f, 0.3f);
    }
	
	IEnumerator PlayerWonEventsController()
	{
		// Ad readiness is checked once, so the early enable and the later appearance of the
		// watch-ad button stay in agreement even if readiness changes during the waits.
		bool canShowAd = CanShowAd();

		winLoseCanvas.continueButton.EnableButton ();
		winLoseCanvas.continueButton.AppearButtonTween (0f);
		if (canShowAd)
		{
			winLoseCanvas.watchAdButton.EnableButton ();
			winLoseCanvas.watchAdButton.AppearButtonTween (0f);
		}

		yield return new WaitForSeconds (1f);

		winLoseCanvas.AppearWinPanel ();

		yield return new WaitForSeconds (0.2f);

		CreateWinRibbon (Player.transform.position + Vector3.up * ribbonVerticalOffset);

		AnimateWinPlayer ();

		yield return new WaitForSeconds (0.2f);

		winLoseCanvas.continueButton.AppearButton ();

		yield return new WaitForSeconds (0.2f);

		if (canShowAd)
		{
			winLoseCanvas.watchAdButton.AppearButton ();
		}
	}

	/// <summary>
	/// If no canvas exists yet, this logs an error and changes nothing.
	/// </summary>
	public void SetScore ( int leftScore, int rightScore )
	{
		if ( winLoseCanvas != null )
		{
			winLoseCanvas.SetScore ( leftScore, rightScore );
		}
		else
		{
			Debug.LogError ( "There's no canvas created. Call this method after calling PlayerLost or PlayerWon" );
		}
	}

	void CreateWinLoseCanvas()
	{
		// Each PlayerWon or PlayerLost call instantiates a new canvas and replaces the reference
		// held in winLoseCanvas.
		GameObject canvas = Instantiate (winLoseCanvasPrefab);
		winLoseCanvas = canvas.GetComponent<WinLoseCanvas>();

		winLoseCanvas.DefineConnections();
		winLoseCanvas.continueButton.SetOnButtonPressedAction(OnContinueButtonPressed);
		winLoseCanvas.menuButton.SetOnButtonPressedAction(OnMenuButtonPressed);
		winLoseCanvas.restartButton.SetOnButtonPressedAction(OnRestartButtonPressed);
		winLoseCanvas.watchAdButton.SetOnButtonPressedAction(OnWatchAdButtonPressed);

		// Needs prizeDataDTO, which PlayerWon and PlayerLost assign before calling this.
		UpdateRewards();
	}

	void CreateWinRibbon( Vector3 position )
	{
		GameObject ribbon = Instantiate ( winRibbonPrefab );
		ribbon.transform.position = position;

		// Only the win ribbon has a child Canvas given the main camera; the lose ribbon is just
		// positioned.
		Canvas canvas = ribbon.GetComponentInChildren<Canvas>();
		canvas.worldCamera = Camera.main;
	}

	void CreateLoseRibbon ( Vector3 position )
	{
		GameObject ribbon = Instantiate ( loseRibbonPrefab );
		ribbon.transform.position = position;
	}

	void CreateLoseShadow()
	{
		GameObject loseShadow = Instantiate ( loseShadowPrefab );
		loseShadow.transform.localScale = Vector3.one * 0.33f;
		loseShadow.transform.position = Player.transform.position + loseShadowOffset;
	}

	void ZoomInCamera ()
	{
		Camera mainCamera = Camera.main;
	    // A new ZoomCameraToPlayer component is added to this object on every call.
	    ZoomCameraToPlayer zoomPlayer = gameObject.AddComponent<ZoomCameraToPlayer>();
	    zoomPlayer.ZoomToPlayer(mainCamera, player.transform);
	}

	void UpdateRewards()
	{
		winLoseCanvas.UpdateRewards(prizeDataDTO);
    }

    private void AnimateWinPlayer()
	{
		playerAnimationName = Player.Animator.PlayVictoryAnimation();
		Player.Animator.RegisterOnAnimationCompleted (OnVictoryAnimationEnd);
	}

	/// <summary>
	/// This runs for every completed animation, but only the end of the stored victory clip starts
	/// a dance.
	/// </summary>
	private void OnVictoryAnimationEnd(string animation)
	{
		if ( animation == playerAnimationName )
		{
			Player.Animator.PlayRandomHappyDanceAnimation ();
		}
	}

	private void AnimateLosePlayer()
	{
		playerAnimationName = Player.Animator.PlayRandomAngryFailAnimation ();
		Player.Animator.RegisterOnAnimationCompleted (OnLoseAnimationEnd);
	}

	private void OnLoseAnimationEnd(string animation)
	{
		if ( animation == playerAnimationName )
		{
			Player.Animator.PlayLoseAnimation ();
		}
	}

	public void SetContinueSceneName ( string sceneName )
	{
		continueSceneName = sceneName;
	}

	private void OnContinueButtonPressed ()
	{
	    // Continue and menu reset the background low-pass filter before leaving; restart does not.
	    Singleton<AudioController>.instance.ResetBackgroundLowPassFilter();
        Singleton<AudioController>.instance.Play("snd_button");
		GoToScene(continueSceneName);
	}

	private void OnMenuButtonPressed ()
	{
	    Singleton<AudioController>.instance.ResetBackgroundLowPassFilter();
        Singleton<AudioController>.instance.Play("snd_button");
		GoToScene("MainMenu");
	}

	private void OnRestartButtonPressed ()
	{
        Singleton<AudioController>.instance.Play("snd_button");
		GoToScene(SceneManager.GetActiveScene().name);
	}

	private void OnWatchAdButtonPressed ()
	{
	    Singleton<AudioController>.instance.Play("snd_button");
	    // Disabled before the ad is shown, so the button cannot be pressed again for the same
	    // reward.
	    winLoseCanvas.watchAdButton.DisableButton();
        Adunion4Unity.Instance.ShowVideoAd("20");
        AdVedioCallBack.Instance.SetCallback(OnAdReward);
	}

    private void OnAdReward()
    {
        ApplyReward();
        AdsController.OnRewardedAdWatched.Unregister(OnAdReward);
    }

    /// <summary>
    /// Grants the first MONEY prize a second time and doubles its shown value. For example, a prize
    /// of 50 adds 50 more coins, saves preferences, and the entry becomes 100. Later MONEY items
    /// are left unchanged because of the break.
    /// </summary>
    private void ApplyReward()
    {
        for (int i = 0; i < prizeDataDTO.prizesItems.Count; i++)
        {
            if (prizeDataDTO.prizesItems[i].itemType == ItemType.MONEY)
            {
                int newReward = prizeDataDTO.prizesItems[i].value;
                PlayerCurrency.AddMoney(newReward);
                Singleton<UserPreferences>.instance.Save();
                prizeDataDTO.prizesItems[i] = new PrizeTypeItem(
                    prizeDataDTO.prizesItems[i].itemType, 
                    prizeDataDTO.prizesItems[i].value + newReward, 
                    prizeDataDTO.prizesItems[i].grantItem, 
                    prizeDataDTO.prizesItems[i].alternativePrize);
                break;
            }
        }

        // Redraws the reward panel from the updated prize data.
        UpdateRewards();
    }

    private bool CanShowAd()
	{
        // Shown after a win when a video is ready, unless a tutorial forced the button off.
        return !disableShowAdButton && Adunion4Unity.Instance.IsVideoReadyPlay();
	}

    public void ForceDisableShowAdButton()
    {
        disableShowAdButton = true;
    }

    private void GoToScene(string sceneName)
	{
	    // Every button's scene change goes through LoadingCanvasController.
	    LoadingCanvasController.LoadScene(sceneName);
	}
    void OnDestroy()
    {
        AdsController.OnRewardedAdWatched.Unregister(OnAdReward);
    }
}
