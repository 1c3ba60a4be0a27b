/*
 * Pause-menu switch bound to the sound preference: Awake shows the stored flag without a sound,
 * and each state change plays a click, saves the flag and tells AudioController to apply it.
 */
using UnityEngine;

public class PausePanelSoundButton : SwitchableButton {
    #region Unity methods

    protected override void Awake()
    {
        base.Awake();

        SetState(Singleton<UserPreferences>.instance.playerData.sound);
    }

    #endregion Unity methods



    #region Switchable button methods

    public override void OnStateChanged(bool state)
    {
        Singleton<AudioController>.instance.Play("snd_button");

        Singleton<UserPreferences>.instance.playerData.sound = state;
        Singleton<UserPreferences>.instance.Save();

        Singleton<AudioController>.instance.EnableDisableAllSounds();
    }

    #endregion Switchable button methods
}
