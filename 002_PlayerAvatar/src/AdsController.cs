/*
 * Sets up the AATKit ad service once per run and keeps the local consent flag in step with it.
 * InitializeAds does first-time setup: it initializes with consent marked obtained, creates both
 * placements with auto-reload and logs the SDK version. A later call only grants consent again if
 * Reconfigure(false) withdrew it. The event handlers log each placement name, and a reward from
 * the rewarded placement is passed on to OnRewardedAdWatched subscribers.
 */
using UnityEngine;

public class AdsController : Singleton<AdsController>
{
	public static Observable.Subject OnRewardedAdWatched = new Observable.Subject();

	const string interstitialPlacement = "FullscreenPlacement";
	const string rewardedPlacement = "RewardedVideoAd";

	bool placementsCreated;
	bool initialized;
	bool consentObtained;

	private string version = "";

	/// <summary>
	/// Asks the binding on every read rather than caching, so the value reflects the auto-reload
	/// state at that moment.
	/// </summary>
	public bool InterstitialAdLoaded => AATKitBinding.HasAdForPlacement(interstitialPlacement);
	public bool RewarededAdLoaded => AATKitBinding.HasAdForPlacement(rewardedPlacement);


	private void Awake()
	{
		// Keeps this object alive across scene loads, so the name passed to Init stays valid.
		DontDestroyOnLoad(gameObject);

		// Adds a binding component only if none exists yet, so there is never a second one.
		if(FindObjectOfType<AATKitBinding>() == null)
		{
			gameObject.AddComponent<AATKitBinding>();
		}
	}

	public void InitializeAds()
	{ 
		// The first call does full setup; later calls only restore consent that was withheld.
		if(!initialized)
		{
			InitializeAATKit();
			version = AATKitBinding.GetVersion();
			Debug.Log("AATKIT version : " + version);
			initialized = true;
			// Matches the OBTAINED consent that InitializeAATKit just configured.
			consentObtained = true;
		}
		else if(!consentObtained)
		{
			Reconfigure(true);
		}
	}
	
	protected void InitializeAATKit()
	{
		AATKitConfiguration config = new AATKitConfiguration();
		config.ConsentRequired = true;
		config.SimpleConsent = AATKitConfiguration.Consent.OBTAINED;
		config.UseGeoLocation = IsLocationGranted();
		config.UseDebugShake = false;
		
		AATKitBinding.Init(gameObject.name, config);
		// Stops the placements from being created a second time.
		if(!placementsCreated)
		{
			CreatePlacements();
		}
	}

	public bool IsLocationGranted()
	{
		return PlatformUtilities.IsLocationPermissionGranted();
	}

	public void Reconfigure(bool value)
	{
		// Both branches build a fresh configuration and keep consentObtained matching what was
		// sent.
		if(value == false)
		{
			AATKitConfiguration config = new AATKitConfiguration();
			config.SimpleConsent = AATKitConfiguration.Consent.WITHHELD;
			config.ConsentRequired = true;
			AATKitBinding.ReconfigureUsingConfiguration(config);
			consentObtained = false;
		}
		else
		{
			AATKitConfiguration config = new AATKitConfiguration();
			config.SimpleConsent = AATKitConfiguration.Consent.OBTAINED;
			config.ConsentRequired = true;
			AATKitBinding.ReconfigureUsingConfiguration(config);
			consentObtained = true;
		}
	}

	private void CreatePlacements()
	{
		AATKitBinding.CreatePlacement(interstitialPlacement, AATKitBinding.PlacementSize.Fullscreen);
		AATKitBinding.StartPlacementAutoReload(interstitialPlacement);

		AATKitBinding.CreatePlacement(rewardedPlacement, AATKitBinding.PlacementSize.Rewarded);
		AATKitBinding.StartPlacementAutoReload(rewardedPlacement);

		placementsCreated = true;
	}

	public void ShowInterstitialAd()
	{
		if(InterstitialAdLoaded)
			AATKitBinding.ShowPlacement(interstitialPlacement);
	}

	public void ShowRewardedAd()
	{
		if(RewarededAdLoaded)
			AATKitBinding.ShowPlacement(rewardedPlacement);
	}

	public void OnHaveAd(string placementName)
	{
		Debug.Log("onHaveAd event: " + placementName);
	}

	public void OnHaveAdOnMultiSizeBanner(string placementName)
	{
		Debug.Log("onHaveAdOnMultiSizeBanner event: "+placementName);
	}

	public void OnNoAd(string placementName)
	{
		Debug.Log("onNoAd event: "+placementName);
	}

	public void OnPauseForAd(string placementName)
	{
		Debug.Log("onPauseForAd event: "+placementName);
	}

	public void OnResumeAfterAd(string placementName)
	{
		Debug.Log("OnResumeAfterAd event: "+placementName);
	}

	public void OnShowingEmpty(string placementName)
	{
		Debug.Log("onShowingEmpty event: "+placementName);
	}
	
	public void OnUserEarnedIncentive(string placementName)
	{
		Debug.Log("OnUserEarnedIncentive: "+placementName);
		// A reward from any other placement is logged but not passed on.
		if(placementName.Equals(rewardedPlacement))
		{
			OnRewardedAdWatched.Rise();
		}
	}

	public void OnObtainedAdRules(string fromTheServer)
	{
		Debug.Log("onObtainedAdRules event: "+fromTheServer);
	}
}
