/*
 * Opens the pause panel from a button, but only if no UI_PausePanel exists yet: it shows a
 * full-screen ad unless ads were disabled by purchase, plays the click sound and spawns the panel.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameRoomPauseButton : MonoBehaviour
{
    [SerializeField] UI_PausePanel pausePanelPrefab;

    public void CreatePausePanel()
    {
        if (FindObjectOfType<UI_PausePanel>() == null)
        {
            if (!Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP)
            {
                Adunion4Unity.Instance.ShowFullScreenAd("10");
            }

            Singleton<AudioController>.instance.Play("snd_button");
            Instantiate(pausePanelPrefab);
        }
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
    }
}
