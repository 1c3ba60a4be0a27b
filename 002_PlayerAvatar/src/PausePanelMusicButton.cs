/*
 * Pause-menu switch bound to the music preference: Awake shows the stored flag without a sound,
 * and each state change plays a click, saves the flag and tells AudioController to apply it.
 */
using UnityEngine;

public class PausePanelMusicButton : SwitchableButton {
    #region Unity methods

    protected override void Awake()
    {
        base.Awake();

        SetState(Singleton<UserPreferences>.instance.playerData.music);
    }

    #endregion Unity methods



    #region Switchable button methods

    public override void OnStateChanged(bool state)
    {
        Singleton<AudioController>.instance.Play("snd_button");

        Singleton<UserPreferences>.instance.playerData.music = state;
        Singleton<UserPreferences>.instance.Save();

        Singleton<AudioController>.instance.EnableDisableMusic();
    }

    #endregion Switchable button methods
}
