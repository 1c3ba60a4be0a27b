/*
 * Builds and animates the end-of-match panel. DefineConnections must run first: it finds the
 * header, score and four buttons, records the panel's resting x and parks it 1300 units to the
 * right, gathers the reward slots and hides every button. AppearWinPanel or AppearLosePanel then
 * slides the panel in and chooses the header, while SetScore and UpdateRewards fill in the
 * content, each reward becoming a prefab instance in the next free slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinLoseCanvas : MonoBehaviour
{
    public RectTransform content;
    public Sprite winHeaderSprite;
    public Sprite loseHeaderSprite;

    /// <summary>
    /// Each direct child is one reward slot, in display order.
    /// </summary>
    public Transform rewardsTransform;

    [Header("Prefabs")]
    public GameObject xpPrefab;
    public GameObject moneyPrefab;

    [Space(10f)]
    public GameObject commonBoxPrefab;
    public GameObject epicBoxPrefab;
    public GameObject legendaryBoxPrefab;

    private Image headerImage;
    private Text scoreText;
    [HideInInspector]
    public WinLoseCanvasButton continueButton;
    [HideInInspector]
    public WinLoseCanvasButton menuButton;
    [HideInInspector]
    public WinLoseCanvasButton restartButton;
    [HideInInspector]
    public WinLoseCanvasButton watchAdButton;

    /// <summary>
    /// Ends of the slide: the parked position off to the right, and the resting x taken from the
    /// layout.
    /// </summary>
    private float startingPanelPositionX;
    private float targetPanelPositionX;

    private List<Transform> slots = new List<Transform>();

    public void DefineConnections()
    {
        headerImage = transform.FindDeepChild("HeaderImage").GetComponent<Image>();
        scoreText = transform.FindDeepChild("ScoreText").GetComponent<Text>();

        continueButton = transform.FindDeepChild("ContinueButton").GetComponent<WinLoseCanvasButton>();
        menuButton = transform.FindDeepChild("MenuButton").GetComponent<WinLoseCanvasButton>();
        restartButton = transform.FindDeepChild("RestartButton").GetComponent<WinLoseCanvasButton>();
        watchAdButton = transform.FindDeepChild("WatchAdButton").GetComponent<WinLoseCanvasButton>();

        // The resting x is read before the offset is applied, so a resting x of 0 gives a start of
        // 1300.
        targetPanelPositionX = content.anchoredPosition.x;
        startingPanelPositionX = content.anchoredPosition.x + 1300f;
        // Moves the panel off-screen at once, before it is ever shown.
        AppearPanelTween(0f);

        for (int i = 0; i < rewardsTransform.childCount; i++)
        {
            slots.Add(rewardsTransform.GetChild(i));
        }

        DisableAllButtons();
    }

    public void AppearWinPanel()
    {
        AppearPanel();
        headerImage.sprite = winHeaderSprite;
    }

    public void AppearLosePanel()
    {
        AppearPanel();
        headerImage.sprite = loseHeaderSprite;
    }

    private void AppearPanel()
    {
        // Snapping to the start lets a repeated call replay the whole slide.
        AppearPanelTween(0f);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
            "onupdate", "AppearPanelTween",
            "time", 0.6f,
            "easetype", iTween.EaseType.easeOutQuart
        ));
    }

    private void AppearPanelTween(float value)
    {
        Vector2 position = content.anchoredPosition;
        // A value of 0 gives the start and 1 the target; with a resting x of 0, a value of 0.5
        // gives 1300 + 0.5 × -1300 = 650.
        position.x = startingPanelPositionX + (value * (targetPanelPositionX - startingPanelPositionX));
        content.anchoredPosition = position;
    }

    private void DisableAllButtons()
    {
        continueButton.DisableButton();
        menuButton.DisableButton();
        restartButton.DisableButton();
        watchAdButton.DisableButton();
    }

    public void SetScore(int leftScore, int rightScore)
    {
        scoreText.text = leftScore + ":" + rightScore;
    }

    private void DeleteOldDataSlots()
    {
        // Empties every slot so repeated UpdateRewards calls don't stack tiles. Destroy is
        // deferred to the end of the frame, so the old children still exist until then.
        for (var i = slots.Count - 1; i >= 0; i--)
        {
            for (var j = slots[i].childCount - 1; j >= 0; j--)
            {
                Destroy(slots[i].GetChild(j).gameObject);
            }
        }
    }

    public void UpdateRewards(PrizeDataDTO prizeDataDTO)
    {
        // XP and MONEY items fill slots first, in list order, and other item types are skipped;
        // loot boxes follow. All share one index, so 1 XP, 1 MONEY and 2 boxes use slots 0 to 3,
        // and more rewards than slots makes slots[index] throw.
        DeleteOldDataSlots();

        int index = 0;

        for (int i = 0; i < prizeDataDTO.prizesItems.Count; i++)
        {
            ItemType itemType = prizeDataDTO.prizesItems[i].itemType;

            if(itemType == ItemType.XP || itemType == ItemType.MONEY)
            {
                CreateTile(prizeDataDTO.prizesItems[i].itemType, slots[index], prizeDataDTO.prizesItems[i].value);
                index++;
            }
        }

        for (int i = 0; i < prizeDataDTO.prizesLootBoxes.Count; i++)
        {
            CreateLootBox(prizeDataDTO.prizesLootBoxes[i].lootBoxType, slots[index], prizeDataDTO.prizesLootBoxes[i].granted);
            index++;
        }
    }

    void CreateTile(ItemType itemType, Transform transform, int value)
    {
        GameObject prefab = null;
        switch (itemType)
        {
            case ItemType.XP:
                prefab = xpPrefab;
                break;
            case ItemType.MONEY:
                prefab = moneyPrefab;
                break;
        }   

        // Types without a mapped prefab, or with an unassigned prefab field, leave the slot empty.
        if (prefab == null)
        {
            return;
        }

        Text valueText = Instantiate(prefab, transform).GetComponentInChildren<Text>();
        // The value is written to the first Text found in the new instance.
        if (valueText != null)
        {
            valueText.text = value.ToString();
        }
    }

    void CreateLootBox(LootBoxType lootBoxType, Transform transform, bool granted)
    {
        GameObject prefab = null;
        switch (lootBoxType)
        {
            case LootBoxType.COMMON:
                prefab = commonBoxPrefab;
                break;
            case LootBoxType.EPIC:
                prefab = epicBoxPrefab;
                break;
            case LootBoxType.LEGENDARY:
                prefab = legendaryBoxPrefab;
                break;
        }

        if (prefab == null)
        {
            return;
        }

        GameObject lootBox = Instantiate(prefab, transform);

        // Looks up the child named for the granted state in the new instance and activates it.
        if(granted)
        {
            lootBox.transform.FindDeepChild("UI_Granted").gameObject.SetActive(true);
        }
        else
        {
            lootBox.transform.FindDeepChild("UI_Not_Granted").gameObject.SetActive(true);
        }
    }
}
