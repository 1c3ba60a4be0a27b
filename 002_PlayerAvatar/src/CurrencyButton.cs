/*
 * Mirrors both PlayerCurrency balances into an ICurrencyButtonView: Awake pushes the current
 * values once, then registers handlers that forward each later change until OnDestroy unregisters
 * them.
 */
using UnityEngine;
using UnityEngine.UI;


public class CurrencyButton : MonoBehaviour
{
    public ICurrencyButtonView UI_CurrencyButton;

    [SerializeField] public UI_IAPPanel _IAPPanelPrefab;

    private void Awake()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        // Without an assigned view the component destroys itself before registering any handler,
        // though the icon call above has already run.
        if(UI_CurrencyButton == null)
        {
            GameObject.Destroy(this);
            return;
        }

        // Seeding first shows the balances even if neither ever changes.
        OnMoneyValueChanged(PlayerCurrency.Money);
        OnGemsValuechanged(PlayerCurrency.Gems);
        PlayerCurrency.OnMoneyValueChanged.Register(OnMoneyValueChanged);
        PlayerCurrency.OnGemsValueChanged.Register(OnGemsValuechanged);

    }

    public void OnMoneyValueChanged(int value)
    {
        UI_CurrencyButton.UpdateCoins(value);
    }

    public void OnGemsValuechanged(int value)
    {
        UI_CurrencyButton.UpdateGems(value);
    }

    private void OnDestroy()
    {
        if(MainMenuController._instance != null && MainMenuController._instance.isInCareer)
        {
            MainMenuController._instance.ShowVideoIcon(0);
        }

        // Unregistering keeps the static events from calling this destroyed component.
        PlayerCurrency.OnMoneyValueChanged.Unregister(OnMoneyValueChanged);
        PlayerCurrency.OnGemsValueChanged.Unregister(OnGemsValuechanged);
    }

    public void ShowIAPPanel()
    {
        // Each press creates a separate panel.
        UI_IAPPanel iapPanel = Instantiate<UI_IAPPanel>(_IAPPanelPrefab);
        iapPanel.InitializeIAPPanel(UI_IAPPanel.IAPPanelTab.COIN);
    }
}
