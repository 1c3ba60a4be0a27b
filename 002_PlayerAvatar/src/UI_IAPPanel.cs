/*
 * Runs the store screen, which shows one of three tab panels (coins, gems or VIP) at a time. The
 * active tab is broadcast through a subject so that tab buttons can restyle themselves.
 * CrateIAPPanel reuses a panel already in the scene, or instantiates the prefab from Resources and
 * opens the requested tab. On Start the panel fades in and registers with the back manager, and a
 * back action fades it out.
 */
using UnityEngine;

public class UI_IAPPanel : MonoBehaviour, IBackAction
{
	//PUBLIC ATTRIBUTES && PROPERTIES
	public CanvasPanelAnimation CoinsPanel;
	public CanvasPanelAnimation GemsPanel;
	public CanvasPanelAnimation VIPPanel;
	public CanvasPanelAnimation NoAdsButton;

	public Observable.Subject<IAPPanelTab> ActiveTabChanged
	{
		get
		{
			return _activeTabChanged;
		}
	}

	[System.Serializable]
	public enum IAPPanelTab
	{
		NON,
		COIN,
		GEM,
		VIP
	}

	//PRIVATE ATTRIBUTES && PROPERTIES
	private CanvasPanelAnimation activePanel;
	private Observable.Subject<IAPPanelTab> _activeTabChanged = new Observable.Subject<IAPPanelTab>();
	private CanvasPanelAnimation _panelAnimation;
	private IAPPanelTab _activeTab;

	private void Awake()
	{
		_panelAnimation = GetComponent<CanvasPanelAnimation>();
	}

	private void Start()
	{
		_panelAnimation.FadeIn();
		Singleton<Globals>.instance.backManager.RegisterObject(this);

		// InitializeIAPPanel runs right after Instantiate, which sets activePanel before Start.
		// This default therefore applies only to a panel that was already in the scene, and an
		// unset tab falls back to COIN.
		if (activePanel == null)
			ShowIAPPanelTab((_activeTab == IAPPanelTab.NON ? IAPPanelTab.COIN : _activeTab));
	}

	//PUBLIC METHODS
	public static UI_IAPPanel CrateIAPPanel(IAPPanelTab panelToOpen = IAPPanelTab.COIN)
	{
		var iapPanel = FindObjectOfType<UI_IAPPanel>();

		if (iapPanel == null)
		{
			iapPanel = Instantiate<UI_IAPPanel>(Resources.Load<UI_IAPPanel>("UI/UI_IAPPanel"));
			iapPanel.InitializeIAPPanel(panelToOpen);
		}

		return iapPanel;
	}

	public void InitializeIAPPanel(IAPPanelTab panelToOpen)
	{
		ShowIAPPanelTab(panelToOpen);
	}

	public void ShowIAPPanelTab(IAPPanelTab panelToOpen)
	{
		// Asking for the tab that is already active does nothing: no sound plays and no event
		// fires. Because _activeTab starts as NON, asking for NON is ignored as well.
		if (_activeTab == panelToOpen || IsAnimating())
			return;

		switch (panelToOpen)
		{
			case IAPPanelTab.COIN:
				ShowIAPTab(CoinsPanel);
				break;
			case IAPPanelTab.GEM:
				ShowIAPTab(GemsPanel);
				break;
			case IAPPanelTab.VIP:
				ShowIAPTab(VIPPanel);
				break;
		}

		// Subscribers such as UI_IAPTab are told about the new tab only after the panels have been
		// swapped.
		_activeTab = panelToOpen;
		ActiveTabChanged.Rise(panelToOpen);
	}

	private bool IsAnimating()
	{
		return false;
	}

	//BACK SIGNAL
	public void OnBackAction()
	{
		Singleton<AudioController>.instance.Play("snd_button");

		_panelAnimation.FadeOut();
	}

	//PRIVATE METHODS
	private void ShowIAPTab(CanvasPanelAnimation panel)
	{
		Singleton<AudioController>.instance.Play("snd_button");

		if (activePanel != null)
			activePanel.FadeOut();

		panel.FadeIn();
		activePanel = panel;

		SetNoAdsButtonVisibility();
	}

	private void SetNoAdsButtonVisibility()
	{
		// The no-ads button appears only beside the coin and gem panels and fades out for VIP.
		if (activePanel == CoinsPanel || activePanel == GemsPanel)
		{
			NoAdsButton.FadeIn();
		}
		else
		{
			NoAdsButton.FadeOut();
		}
	}
}
