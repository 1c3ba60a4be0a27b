/*
 * Acts as one tab button of the store screen. Pressing it asks the panel to open its tab, and
 * every tab change swaps its sprite between the active and inactive versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_IAPTab : MonoBehaviour 
{
	[SerializeField] private UI_IAPPanel _IAPPanel;
	[SerializeField] private UI_IAPPanel.IAPPanelTab _iapTab;
	[SerializeField] private Sprite _activeTabSprite;
	[SerializeField] private Sprite _inactiveSpriteTab;

	private Image _image;

	private void Awake()
	{
		_image = GetComponent<Image>();
		// Registering in Awake lets the tab hear tab changes raised later, including the first
		// one.
		_IAPPanel.ActiveTabChanged.Register(OnActiveTabChanged);
	}

	//PUBLIC METHODS
	public void IAPTabPressed()
	{
		_IAPPanel.ShowIAPPanelTab(_iapTab);
	}

	//PRIVATE METHODS
	private void OnActiveTabChanged(UI_IAPPanel.IAPPanelTab activeTab)
	{
		_image.sprite = (activeTab == _iapTab) ? _activeTabSprite : _inactiveSpriteTab;
	}
}
