/*
 * Binds one player's super power HUD (fill bar, glow, button, icon and lock overlay) to the shared
 * player and round observers. Initialize must run first: it fetches the CanvasGroup, sets the icon
 * from the player's power type, registers the handlers and resets everything to empty and
 * inactive. Because the observers are shared, each player handler ignores events for players other
 * than the target. A button press only raises an activation request; the reset follows when
 * OnSuperPowerActivated reports this player.
 */
using PlayerAvatar;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class SuperPowerButtonController : MonoBehaviour
{
    private Player _target;
    public FillBar superPowerFillBar;
    public SuperPowerGlow superPowerGlow;
    public SuperPowerButton superPowerButton;
    public SuperPowerIcon superPowerIcon;
    public SuperPowerButtonLocker superPowerButtonLocker;
    
    private CanvasGroup canvasGroup;

    public void Initialize(Player target)
    {
        // The CanvasGroup is fetched here rather than in Awake, so OnSuperPowerActive and
        // OnSuperPowerInactive depend on Initialize having run.
        canvasGroup = GetComponent<CanvasGroup>();
        _target = target;

        InitializeSuperPowerIcon();

        PlayerObservers.OnPlayerSuperPowerLoading.Register(OnPlayerSuperPowerLoading);
        PlayerObservers.OnPlayerSuperPowerFilled.Register(OnSuperPowerFilled);

        superPowerButton.OnSuperPowerButtonPressed.Register(OnSuperPowerButtonPressed);

        PlayerObservers.OnSuperPowerLocked.Register(OnSuperPowerLocked);
        PlayerObservers.OnSuperPowerUnlocked.Register(OnSuperPowerUnlocked);

        PlayerObservers.OnSuperPowerActivated.Register(OnSuperPowerActivated);
        GameFlowObservers.OnRoundStarted.Register(OnSuperPowerActive);
        GameFlowObservers.OnRoundStopped.Register(OnSuperPowerInactive);
        OnStart();
    }

    private void InitializeSuperPowerIcon()
    {
        Sprite icon = Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(_target.SuperPowerController.PowerType).GetIcon();
        superPowerIcon.InitializeSuperPowerIcon(icon);
    }

    private void OnStart()
    {
        ResetSuperPowerButton();
        // Reuses the loading handler with progress 0 to empty the bar and disable the button and
        // icon.
        OnPlayerSuperPowerLoading(_target, 0);
        superPowerButtonLocker.SetEnable(false);
        // With the button just disabled, the group shows at 0.7 alpha and stays non-interactable
        // until a round starts.
        OnSuperPowerInactive();
    }

    private void OnDestroy()
    {
        PlayerObservers.OnPlayerSuperPowerLoading.Unregister(OnPlayerSuperPowerLoading);
        PlayerObservers.OnPlayerSuperPowerFilled.Unregister(OnSuperPowerFilled);

        PlayerObservers.OnSuperPowerLocked.Unregister(OnSuperPowerLocked);
        PlayerObservers.OnSuperPowerUnlocked.Unregister(OnSuperPowerUnlocked);

        PlayerObservers.OnSuperPowerActivated.Unregister(OnSuperPowerActivated);
        GameFlowObservers.OnRoundStarted.Unregister(OnSuperPowerActive);
        GameFlowObservers.OnRoundStopped.Unregister(OnSuperPowerInactive);
    }

    private void OnPlayerSuperPowerLoading (Player player, float progress)
    {
        if(player != _target)
        {
            return;
        }
        // The bar clamps the value to 0–1. Loading also hides the glow and disables the button and
        // icon.
        superPowerFillBar.Fill = progress;
        superPowerGlow.Stop();
        superPowerButton.IsEnabled = false;
        superPowerIcon.IsEnabled = false;
    }

    public void OnSuperPowerFilled(Player player)
    {

        if (player != _target)
        {
            return;
        }
        superPowerGlow.Play();
        superPowerButton.IsEnabled = true;
        superPowerIcon.IsEnabled = true;
    }

    public void OnSuperPowerButtonPressed()
    {
        // SuperPowerController decides whether the request succeeds.
        PlayerObservers.SuperPowerActivateRequest.Rise(_target);
    }

    private void OnSuperPowerActivated(Player player)
    {
        if (player == _target)
        {
            ResetSuperPowerButton();
        }
    }

    private void ResetSuperPowerButton()
    {
        superPowerGlow.Stop();
        superPowerFillBar.ResetFill();
        superPowerIcon.IsEnabled = false;
        superPowerButton.IsEnabled = false;
    }

    public void OnSuperPowerLocked(Player player)
    {
        if(player == _target)
        {
            superPowerButtonLocker.SetEnable(true);
        }
    }

    public void OnSuperPowerUnlocked(Player player)
    {
        if (player == _target)
        {
            superPowerButtonLocker.SetEnable(false);
        }
    }

    public void OnSuperPowerInactive()
    {
        // A charged button is dimmer between rounds: 0.3 alpha when enabled, 0.7 when not.
        canvasGroup.alpha = superPowerButton.IsEnabled ? 0.3f : 0.7f;
        canvasGroup.interactable = false;
    }

    public void OnSuperPowerActive()
    {
        canvasGroup.alpha = 1.0f;
        canvasGroup.interactable = true;
    }
}
