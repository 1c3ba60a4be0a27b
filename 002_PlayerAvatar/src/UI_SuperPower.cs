/*
 * Shows one super power tile in one of three states: locked with its unlock level, in use, or
 * owned, each shown by switching on one child object. Initialize stores the power and picks the
 * state from the player's level, the unlock level and the power in use. RefreshPanel hides all
 * three before picking again. Pressing the tile opens a preview panel for the power and passes
 * tutorial mode on if this tile was switched into it. TutorialModeOn also pulses a highlight image
 * on the tile.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UI_SuperPower : MonoBehaviour {

    [Header("Prefabs")]
    [SerializeField] private UI_SuperPowerPreviewPanel _superPowerPreview;

    [Header("Panel Content")]
    [SerializeField] private UI_SuperPowerLocked _superPowerLocked;
    [SerializeField] private UI_SuperPowerCard _inUseSuperPower;
    [SerializeField] private UI_SuperPowerCard _ownedSuperPower;

    private SuperPowers.SuperPower _power;
    private UserPreferences userPreferences;
    private SuperPowerDataManager superPowerDataManager;

    //Tutorial variables
    private Image tutorialButtonHighlight;
    /// <summary>
    /// Set only by TutorialModeOn and passed on to every preview panel opened afterwards.
    /// </summary>
    private bool tutorialMode = false;

    private void Awake()
    {
        userPreferences = Singleton<UserPreferences>.instance;
        superPowerDataManager = Singleton<SuperPowerDataManager>.instance;
    }

    public void Initialize(SuperPowers.SuperPower power)
    {
        _power = power;
        SetSuperPowerState();
    }

    public void OnSuperPowerPressed()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        UI_SuperPowerPreviewPanel panel = Instantiate(_superPowerPreview);
        panel.Initialize(_power);

        if (tutorialMode)
        {
            panel.TutorialModeOn();
        }
    }

    void SetSuperPowerState()
    {
        ISuperPowerDataList powerData = superPowerDataManager.GetBaseSuperPowerList(_power);

        // The tile is locked only while the player's level is below the unlock level; for example,
        // level 5 with unlock level 5 already shows the owned or in-use card.
        if (userPreferences.playerData.xp.GetCurrentLevel() < powerData.GetUnlockLevel())
        {
            _superPowerLocked.gameObject.SetActive(true);
            _superPowerLocked.SetUnlockLevel(powerData.GetUnlockLevel());
        }
        else
        {
            PlayerSuperPower playerSuperPower = userPreferences.playerData.playerSuperPowers.GetPlayerSuperPower(_power);
            // An unlocked power with no player record shows level 0.
            int currentLevel = 0;
            if (playerSuperPower != null)
            {
                currentLevel = playerSuperPower.currentLevel;
            }

            if (userPreferences.playerData.playerSuperPowers.GetInUseSuperPower() == _power)
            {
                _inUseSuperPower.gameObject.SetActive(true);
                _inUseSuperPower.Initialize(powerData.GetIcon(), currentLevel, powerData.GetMaxLevel());
            }
            else
            {
                _ownedSuperPower.gameObject.SetActive(true);
                _ownedSuperPower.Initialize(powerData.GetIcon(), currentLevel, powerData.GetMaxLevel());
            }
        }
    }

    public void RefreshPanel()
    {
        // All three objects are switched off first because SetSuperPowerState only turns one on
        // and never turns any off.
        _superPowerLocked.gameObject.SetActive(false);
        _inUseSuperPower.gameObject.SetActive(false);
        _ownedSuperPower.gameObject.SetActive(false);
        SetSuperPowerState();
    }

    public SuperPowers.SuperPower GetSuperPower()
    {
        return _power;
    }

    // Tutorials
    public void TutorialModeOn()
    {
        tutorialMode = true;
        StartButtonHighlight();
    }

    private void StartButtonHighlight()
    {
        // The highlight image is looked up only here, so UpdateTutorialButtonHighlight depends on
        // TutorialModeOn having run.
        tutorialButtonHighlight = transform.FindDeepChild("UI_TutorialHighlight").GetComponent<Image>();
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "delay", 0.2f,
            "time", 0.5f,
            "onupdate", "UpdateTutorialButtonHighlight",
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
    }

    private void UpdateTutorialButtonHighlight(float alpha)
    {
        tutorialButtonHighlight.color = new Color(tutorialButtonHighlight.color.r, tutorialButtonHighlight.color.g, tutorialButtonHighlight.color.b, alpha);
    }
}
