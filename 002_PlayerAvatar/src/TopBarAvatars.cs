/*
 * Relays player events to the UI_TopBarAvatar on the same object for one court side. Awake
 * registers five handlers with PlayerAvatar.PlayerObservers and OnDestroy removes the same five;
 * every handler first drops events for the other side. Initialization sets the icon and portrait,
 * lock events toggle the lock overlay, and a filled or activated super power turns the ready state
 * on or off.
 */
using UnityEngine;

[RequireComponent(typeof(UI_TopBarAvatar))]
public class TopBarAvatars : MonoBehaviour
{
    [SerializeField] CourtSide side = CourtSide.Left;
    UI_TopBarAvatar topBarAvatarUI;

    private void Awake()
    {
        topBarAvatarUI = GetComponent<UI_TopBarAvatar>();
        PlayerAvatar.PlayerObservers.OnSuperPowerLocked.Register(OnSuperPowerLocked);
        PlayerAvatar.PlayerObservers.OnSuperPowerUnlocked.Register(OnSuperPowerUnlocked);
        PlayerAvatar.PlayerObservers.OnPlayerInitialized.Register(OnPlayerInitialized);
        PlayerAvatar.PlayerObservers.OnPlayerSuperPowerFilled.Register(OnSuperPowerReady);
        PlayerAvatar.PlayerObservers.OnSuperPowerActivated.Register(OnSuperPowerUsed);
    }

    void OnSuperPowerUsed(PlayerAvatar.Player player){
        if (player.CourtSide != side){
            return;
        }

        topBarAvatarUI.SetSuperPowerReady(false);
    }

    void OnSuperPowerReady(PlayerAvatar.Player player){
        if (player.CourtSide != side){
            return;
        }

        topBarAvatarUI.SetSuperPowerReady(true);
    }

    public void OnPlayerInitialized(PlayerAvatar.Player player){
        if (player.CourtSide != side){
            return;
        }

        // The icon comes from the super power data for the player's power type and is skipped when
        // no entry is found, leaving the current sprite.
        var superPowerList = Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(player.SuperPowerController.PowerType);
        if (superPowerList != null){
            topBarAvatarUI.SetPlayerSuperPower(superPowerList.GetIcon());
        }

        // The portrait is loaded from Resources using the path in the current skin's shopImage; an
        // unknown skin leaves the avatar as it was.
        var skin = Singleton<SkinsManager>.instance.GetSkin(player.Animator.CurrentSkin);
        if (skin != null){
            topBarAvatarUI.SetPlayerAvatar(Resources.Load<Sprite>(skin.shopImage));
        }
    }

    void OnSuperPowerUnlocked(PlayerAvatar.Player player){
        if (player.CourtSide != side){
            return;
        }

        topBarAvatarUI.SetLockedState(false);
    }

    void OnSuperPowerLocked(PlayerAvatar.Player player){
        if (player.CourtSide != side){
            return;
        }

        topBarAvatarUI.SetLockedState(true);
    }

    private void OnDestroy()
    {
        // Removes each handler added in Awake, so a destroyed avatar gets no further player
        // events.
        PlayerAvatar.PlayerObservers.OnSuperPowerLocked.Unregister(OnSuperPowerLocked);
        PlayerAvatar.PlayerObservers.OnSuperPowerUnlocked.Unregister(OnSuperPowerUnlocked);
        PlayerAvatar.PlayerObservers.OnPlayerInitialized.Unregister(OnPlayerInitialized);
        PlayerAvatar.PlayerObservers.OnPlayerSuperPowerFilled.Unregister(OnSuperPowerReady);
        PlayerAvatar.PlayerObservers.OnSuperPowerActivated.Unregister(OnSuperPowerUsed);
    }
}
