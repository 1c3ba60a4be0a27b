/*
 * Level-up popup that fills its labels and images from a RewardsLevelUp and lowers the background
 * music while it exists. Awake registers it with the back manager, and Start links the fade-in's
 * show event to the Animator's Show trigger. OnBackAction fades the popup out, and OnDestroy
 * undoes the audio changes and the registration. SetRewardsLevelUp must run before
 * UpdatePlayerLevel, because it stores the new level that UpdatePlayerLevel writes into the big
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[RequireComponent(typeof(CanvasPanelAnimation))]
public class NewLevelPopUp : MonoBehaviour, IBackAction
{
    public Action OnPanelDestroy;

    [Header("Zawartosc Panelu")]
    [SerializeField] Text bigLevelText; // text displayed in alert level
    [SerializeField] Text smallLevelText; // text displayed in progress bar
    [SerializeField] Text gemsPrizeText; // ilosc nagrodzonych diamentow
    [SerializeField] Text coinsPrizeText; // ilosc nagrodzonej kasy
    [SerializeField] Text bagsPrizeText; // ilosc nagrodzonych kufrow
    [SerializeField] NewLevelSkillUnlocked skillUnlocked;
    [SerializeField] Image bagImage;
    [SerializeField] NewLevelCardsReward cardsReward;

    [Space(20)]
    [SerializeField] Sprite commonBag;
    [SerializeField] Sprite epicBag;
    [SerializeField] Sprite legendaryBag;

    CanvasPanelAnimation _panelAnimation;
    private Animator _animator;

    int newLevel;
    /// <summary>
    /// Music volume read in Start before it is lowered, so OnDestroy can put it back.
    /// </summary>
    float backgroundMusicVolume;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _panelAnimation = GetComponent<CanvasPanelAnimation>();

        Globals.instance.backManager.RegisterObject(this);
    }

    void Start()
    {
        // The callback is registered before FadeIn starts, so the Animator's Show trigger is set
        // once the panel reports itself shown.
        _panelAnimation.OnPanelShow.Register(() => OnPanelVisible());
        _panelAnimation.FadeIn();

        backgroundMusicVolume = AudioController.instance.background.volume;
        AudioController.instance.SetBackgroundLowPassFilter(347f);
        AudioController.instance.SetBackgroundVolume(0.2f, 0.1f);

        AudioController.instance.Play("snd_new_level");
        Canvas.ForceUpdateCanvases();
    }

    void OnPanelVisible()
    {
        _animator.SetTrigger("Show");
    }

    public void OnBackAction()
    {
        _panelAnimation.FadeOut();

        AudioController.instance.Play("snd_button");
        

        if (UserPreferences.instance.playerData.showSuperPowerTutorial == true)
        {
            // The tutorial animation runs only while the player's showSuperPowerTutorial flag is
            // set; FindObjectOfType searches the scene for the menu controller.
            FindObjectOfType<MainMenuController>().AnimationTutorial();
        }
    }

    void OnDestroy()
    {
        AudioController.instance.ResetBackgroundLowPassFilter();
        // Undoes Start's low-pass filter and restores the saved volume.
        AudioController.instance.SetBackgroundVolume(backgroundMusicVolume, 0.4f);

        Globals.instance.backManager.UnregisterObject(this);

        if (MainMenuController._instance != null)
            MainMenuController._instance.ShowVideoIcon(dalay: 0);
    }

    //Public methods
    public void UpdatePlayerLevel()
    {
        // Until SetRewardsLevelUp has run, newLevel is 0, so this would show "0".
        bigLevelText.text = newLevel.ToString();
    }

    public void SetRewardsLevelUp(RewardsLevelUp rewardsLevelUp)
    {
        // Only one extra reward is shown: the first unlocked super power wins, and cards appear
        // only when no power was unlocked.
        if (rewardsLevelUp.unlockedSuperPowers.Count > 0)
        {
            skillUnlocked.ShowSkillUnlocked(rewardsLevelUp.unlockedSuperPowers[0]);
        } 
        else if (rewardsLevelUp.cardsReward.cardsAmount > 0)
        {
            cardsReward.ShowCardsRewards(rewardsLevelUp.cardsReward);
        }

        newLevel = rewardsLevelUp.currentLevel;

        smallLevelText.text = newLevel.ToString();
        // The big label starts at the previous level, e.g. 4 when going from 4 to 5;
        // UpdatePlayerLevel later switches it to 5.
        bigLevelText.text = rewardsLevelUp.previousLevel.ToString(); 

        coinsPrizeText.text = "+" + rewardsLevelUp.totalMoney;
        gemsPrizeText.text = "+" + rewardsLevelUp.totalDiamonds;

        if (rewardsLevelUp.lootBoxes.Count > 0)
        {
            // The label always reads +1 however many boxes are listed, and only the first box
            // picks the sprite; a type not covered by the switch keeps the image's current sprite.
            bagsPrizeText.text = "+" + 1;
            switch (rewardsLevelUp.lootBoxes[0].lootBoxType)
            {
                case LootBoxType.COMMON:
                    bagImage.sprite = commonBag;
                    break;
                case LootBoxType.EPIC:
                    bagImage.sprite = epicBag;
                    break;
                case LootBoxType.LEGENDARY:
                    bagImage.sprite = legendaryBag;
                    break;
            }
            
            if (!rewardsLevelUp.lootBoxes[0].granted)
            {
                // A box that was not granted is drawn with a grayscale material loaded from
                // Resources.
                bagImage.material = Resources.Load<Material>("Materials/UIGrayScale");
            }
        }
        else
        {
            bagImage.gameObject.SetActive(false);
            bagsPrizeText.gameObject.SetActive(false);
        }

        // Rebuilds the layouts holding the level and prize labels right away, so their sizes
        // follow the new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(smallLevelText.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(coinsPrizeText.transform.parent.GetComponent<RectTransform>());
    }
}
