/*
 * Fills the player widget once in Awake from the preferences and XP singletons with level,
 * progress bar and name, skipping any unassigned field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerLevel : MonoBehaviour
{
    [SerializeField] private Text playerLevelText;
    [SerializeField] private Slider playerLevelProgress;
    [SerializeField] private Text playerNameText;

    private void Awake() {

        
        if (playerLevelText != null) {
            playerLevelText.text = Singleton<UserPreferences>.instance.playerData.xp.GetCurrentLevel().ToString();
        }

        if (playerLevelProgress != null) {
            float progress = Singleton<PlayerXpManager>.instance.GetPlayerLevelProgress();
            // Capped at 0.99 so the bar never shows full; negatives become 0.
            playerLevelProgress.value = Mathf.Clamp(progress, 0, .99f);
        }

        if (playerNameText != null) {
            playerNameText.text = Singleton<UserPreferences>.instance.playerData.playerName;
        }

        
    }
}
