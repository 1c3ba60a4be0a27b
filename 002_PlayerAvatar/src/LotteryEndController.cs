/*
 * Builds the result panel shown after a loot box opens. Awake takes the first queued open status
 * from LootBoxesManager, reports it to analytics, removes it from the queue and styles the panel
 * for its item type: stripe and background sprites, icon, localized text, particle prefabs and
 * glow colour. When the item is not granted, it also attaches LotteryEndAlternativePrizeAnimation
 * to reveal the alternative prize. The glow tween and particle restarts are public and act only on
 * what setup stored. OnClickOK reloads this scene while the queue still has entries, so each box
 * gets its own pass through Awake; otherwise it returns to the main menu.
 */
using System.Collections.Generic;
using CustomAnalytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LotteryEndController : MonoBehaviour
{
	public Image glowImage;

	public float glowMin;

	public float glowMax = 1f;

	public float glowTime = 1f;

	public float glowDelay;

	public iTween.EaseType glowEasyType = iTween.EaseType.linear;

	public Image glowWhiteImage;

	public float glowWhiteMin = 1f;

	public float glowWhiteMax = 1.025f;

    /// <summary>
    /// Duplicate-text colour used when GetDuplicateColor finds no skin tier, that is, for every
    /// non-skin item or for a skin id that finds no skin.
    /// </summary>
    public Color defaultDuplicateColor;
    #region Items

    [Space(10)]
    public float mainTextOffsetWhenTwoLines = 32f;

    [Space(20)]
	public Sprite moneyBackgroundSprite;

	public Sprite moneyIconSprite;

	public Sprite moneyBarSprite;

	public Color moneyGlowColor;

	[Space(20)]
	public Sprite gemsBackgroundSprite;

	public Sprite gemsIconSprite;

	public Sprite gemsBarSprite;

	public Color gemsGlowColor;

	[Space(20)]
	public Sprite cardsNormalBackgroundSprite;

	public Sprite cardsNormalBarSprite;

	public Sprite cardsNormalIconSprite;

	public Color cardsNormalGlowColor;

	[Space(20)]
	public Sprite cardsSpecialBackgroundSprite;

	public Sprite cardsSpecialBarSprite;

	public Sprite cardsSpecialIconSprite;

	public Color cardsSpecialGlowColor;

	[Space(20)]
	public Sprite cardsLegendaryBackgroundSprite;

	public Sprite cardsLegendaryBarSprite;

	public Sprite cardsLegendaryIconSprite;

	public Color cardsLegendaryGlowColor;

	[Space(20)]
	public Sprite skinNormalBackgroundSprite;

	public Sprite skinNormalBarSprite;

	public Color skinNormalNameColor;

    public Color skinNormalDuplicateColor;

    public Color skinNormalGlowColor;

	[Space(20)]
	public Sprite skinSpecialBackgroundSprite;

	public Sprite skinSpecialBarSprite;

	public Color skinSpecialNameColor;

    public Color skinSpecialDuplicateColor;

    public Color skinSpecialGlowColor;

	[Space(20)]
	public Sprite skinLegendaryBackgroundSprite;

	public Sprite skinLegendaryBarSprite;

	public Color skinLegendaryNameColor;

    public Color skinLegendaryDuplicateColor;

    public Color skinLegendaryGlowColor;

	[Header("Sparkles Particles Prefabs")]
	[Space(20)]
	public GameObject moneySparkles;

	public GameObject gemsSparkles;

	[Space(20)]
	public GameObject cardsNormalSparkles;

	public GameObject cardsSpecialSparkles;

	public GameObject cardsLegendarySparkles;

	[Space(20)]
	public GameObject skinNormalSparkles;

	public GameObject skinSpecialSparkles;

	public GameObject skinLegendarySparkles;

	[Header("Static Shine Prefabs")]
	public GameObject moneyStaticShine;

	public GameObject gemsStaticShine;

	[Space(20)]
	public GameObject cardsNormalStaticShine;

	public GameObject cardsSpecialStaticShine;

	public GameObject cardsLegendaryStaticShine;

	[Space(20)]
	public GameObject skinNormalStaticShine;

	public GameObject skinSpecialStaticShine;

	public GameObject skinLegendaryStaticShine;

	/// <summary>
	/// Holds the instance from the last LoadStaticShineParticles call that had a non-null prefab,
	/// so StartStaticShineParticles can restart it. It stays null when the tier's prefab is null.
	/// </summary>
	private GameObject staticShineParticlesSystem;

	[Header("Dynamic Shine Prefabs")]
	public GameObject moneyDynamicShine;

	public GameObject gemsDynamicShine;

	[Space(20)]
	public GameObject cardsNormalDynamicShine;

	public GameObject cardsSpecialDynamicShine;

	public GameObject cardsLegendaryDynamicShine;

	[Space(20)]
	public GameObject skinNormalDynamicShine;

	public GameObject skinSpecialDynamicShine;

	public GameObject skinLegendaryDynamicShine;

	/// <summary>
	/// Same role as staticShineParticlesSystem, for the dynamic shine restarted by
	/// StartDynamicParticles.
	/// </summary>
	private GameObject dynamicShineParticlesSystem;

	#endregion

	private Image stripeBarImage;

	private Image itemBackground;

	private Image itemImage;

	private Text itemText;

	private Text itemSecondText;

	private LootBoxesManager lootBoxesManager;

	/// <summary>
	/// Start runs after Awake, so the appear sound plays once the panel is already styled.
	/// </summary>
	private void Start()
	{
		Singleton<AudioController>.instance.Play("snd_panel_after_bag_open_appear", null, true, false);
	}

	private void Awake()
	{
		DefineConnections();
		GetPrize();

		// Set on every entry into this scene, including reloads for the next queued box.
		Singleton<Globals>.instance.returnedFromOpeningChest = true;
	}

	private void MockupGetPrize()
	{
		ItemInfo itemInfo = new ItemInfo(ItemType.DIAMONDS, 10, 4, 99);
		LootBoxOpenStatus lootBoxOpenStatus = new LootBoxOpenStatus(LootBoxType.COMMON, itemInfo, false, null);
		AdjustPanelToItemType(lootBoxOpenStatus);
	}

    private void GetPrize()
    {
        // Precondition: lootBoxToOpen must hold at least one entry. The entry is read before
        // RemoveAt(0), so the analytics call and the panel still see it, and the next scene reload
        // shows the following entry.
        LootBoxOpenStatus lootBoxOpenStatus = lootBoxesManager.lootBoxToOpen[0];
        AnalyticsController.OnChestGetItem(lootBoxOpenStatus);
        lootBoxesManager.lootBoxToOpen.RemoveAt(0);
        AdjustPanelToItemType(lootBoxOpenStatus);
    }

	private void DefineConnections()
	{
		lootBoxesManager = Singleton<LootBoxesManager>.instance;

		stripeBarImage = base.transform.FindDeepChild("Stripe").GetComponent<Image>();
		itemBackground = base.transform.FindDeepChild("ItemBackground").GetComponent<Image>();

		itemText = base.transform.FindDeepChild("Item_Text").GetComponent<Text>();
		itemSecondText = base.transform.FindDeepChild("Item_SecondText").GetComponent<Text>();
		itemImage = base.transform.FindDeepChild("ItemImage").GetComponent<Image>();
	}

	/// <summary>
	/// Attaches the alternative-prize animation before styling, then applies one style. Item types
	/// not handled in the switch keep their sprites and text as authored, but the background is
	/// still resized.
	/// </summary>
	public void AdjustPanelToItemType(LootBoxOpenStatus lootBoxOpenStatus)
	{
		ItemType itemType = lootBoxOpenStatus.item.itemType;
		int value = lootBoxOpenStatus.item.value;
        if (lootBoxOpenStatus.grantItem == false)
		{
			LotteryEndAlternativePrizeAnimation alternativePrizeAnimation = base.gameObject.AddComponent<LotteryEndAlternativePrizeAnimation>();

			// A null skinId becomes 0 here. GetDuplicateColor returns null for any item that is
			// not a found skin, and null selects defaultDuplicateColor.
			Color? duplicateColor = GetDuplicateColor(itemType, lootBoxOpenStatus.skinId.GetValueOrDefault());

			if (duplicateColor is Color)
			{
				alternativePrizeAnimation.SetDuplicateTextColor((Color)duplicateColor);
			}
			else
			{
				alternativePrizeAnimation.SetDuplicateTextColor(defaultDuplicateColor);
			}
			alternativePrizeAnimation.SetAlternativePrizeValue(lootBoxOpenStatus.item.alternativePrize);
		}
		switch (itemType)
		{
		case ItemType.MONEY:
			SetItemTypeMoney(value);
			break;
		case ItemType.DIAMONDS:
			SetItemTypeDiamonds(value);
			break;
		case ItemType.CARD_SKIN_NORMAL:
			SetItemTypeCardNormal(value);
			break;
		case ItemType.CARD_SKIN_SPECIAL:
			SetItemTypeCardSpecial(value);
			break;
		case ItemType.CARD_SKIN_LEGENDARY:
			SetItemTypeCardLegendary(value);
			break;
		case ItemType.RANDOM_SKIN_NORMAL:
		case ItemType.RANDOM_SKIN_SPECIAL:
		case ItemType.RANDOM_SKIN_LEGENDARY:
		case ItemType.CONST_SKIN:
			SetItemTypeSkin(lootBoxOpenStatus.skinId.GetValueOrDefault());
			break;
		}

		// Called after the sprite swap so the background takes the pixel size of the sprite just
		// assigned.
		itemBackground.SetNativeSize();
	}

	/// <summary>
	/// The range test covers every item type whose enum value lies from RANDOM_SKIN_NORMAL to
	/// CONST_SKIN, which counts on the skin types being consecutive. Returns null for a missing
	/// skin or for a tier not listed in the switch.
	/// </summary>
	private Color? GetDuplicateColor(ItemType itemType, int skinId)
	{
		if (itemType >= ItemType.RANDOM_SKIN_NORMAL && itemType <= ItemType.CONST_SKIN)
		{
			SkinData skin = Singleton<SkinsManager>.instance.GetSkin(skinId);
			if (skin != null)
			{
				switch (skin.skinType)
				{
				case SkinType.NORMAL:
					return skinNormalDuplicateColor;
				case SkinType.SPECIAL:
					return skinSpecialDuplicateColor;
				case SkinType.LEGENDARY:
					return skinLegendaryDuplicateColor;
				}
			}
		}

		return null;
	}

	private void SetItemTypeMoney(int value)
	{
		stripeBarImage.sprite = moneyBarSprite;
		itemBackground.sprite = moneyBackgroundSprite;
		// Reads as the number plus a plural suffix; for example, 3 gives "3 " followed by the Few
		// string.
		itemText.text = value + " " + GetMoneySuffix(value);

		itemImage.gameObject.SetActive(true);
		itemImage.sprite = moneyIconSprite;

		LoadSparklesParticles(moneySparkles);
		LoadStaticShineParticles(moneyStaticShine);
		LoadDynamicShineParticles(moneyDynamicShine);

		SetColorOfGlow(moneyGlowColor);
	}

	private void SetItemTypeDiamonds(int value)
	{
		stripeBarImage.sprite = gemsBarSprite;
		itemBackground.sprite = gemsBackgroundSprite;
		itemText.text = value + " " + GetDiamondsSuffix(value);

		itemImage.gameObject.SetActive(true);
		itemImage.sprite = gemsIconSprite;

		LoadSparklesParticles(gemsSparkles);
		LoadStaticShineParticles(gemsStaticShine);
		LoadDynamicShineParticles(gemsDynamicShine);

		SetColorOfGlow(gemsGlowColor);
	}

	private void SetItemTypeCardNormal(int value)
	{
		stripeBarImage.sprite = cardsNormalBarSprite;
		itemBackground.sprite = cardsNormalBackgroundSprite;
		itemText.text = GetCardText(value);

		itemImage.gameObject.SetActive(true);
		itemImage.sprite = cardsNormalIconSprite;

		LoadSparklesParticles(cardsNormalSparkles);
		LoadStaticShineParticles(cardsNormalStaticShine);
		LoadDynamicShineParticles(cardsNormalDynamicShine);

		SetColorOfGlow(cardsNormalGlowColor);
	}

	private void SetItemTypeCardSpecial(int value)
	{
		stripeBarImage.sprite = cardsSpecialBarSprite;
		itemBackground.sprite = cardsSpecialBackgroundSprite;
		itemText.text = GetCardText(value);

		itemImage.gameObject.SetActive(true);
		itemImage.sprite = cardsSpecialIconSprite;

		LoadSparklesParticles(cardsSpecialSparkles);
		LoadStaticShineParticles(cardsSpecialStaticShine);
		LoadDynamicShineParticles(cardsSpecialDynamicShine);

		SetColorOfGlow(cardsSpecialGlowColor);
	}

	private void SetItemTypeCardLegendary(int value)
	{
		stripeBarImage.sprite = cardsLegendaryBarSprite;
		itemBackground.sprite = cardsLegendaryBackgroundSprite;
		itemText.text = GetCardText(value);

		itemImage.gameObject.SetActive(true);
		itemImage.sprite = cardsLegendaryIconSprite;

		LoadSparklesParticles(cardsLegendarySparkles);
		LoadStaticShineParticles(cardsLegendaryStaticShine);
		LoadDynamicShineParticles(cardsLegendaryDynamicShine);

		SetColorOfGlow(cardsLegendaryGlowColor);
	}

	private void SetItemTypeSkin(int skinId)
	{
		Debug.Log("SetItemTypeSkin=" + skinId);
		SkinData skin = Singleton<SkinsManager>.instance.GetSkin(skinId);
		switch (skin.skinType)
		{
		case SkinType.NORMAL:
			SetItemTypeSkinNormal(skin);
			break;
		case SkinType.SPECIAL:
			SetItemTypeSkinSpecial(skin);
			break;
		case SkinType.LEGENDARY:
			SetItemTypeSkinLegendary(skin);
			break;
		}

		// The tier method above has already set the sprites and the name colour; only the text and
		// the icon are filled in here.
		string translatedNameTag = skin.GetTranslatedNameTag();

		// A name tag with visible characters switches the panel to two rows: the main text moves
		// up and shows the generic skin string, and the second row shows the name. Otherwise only
		// the no-name string is set and the second row keeps its authored text.
		if (!string.IsNullOrEmpty(translatedNameTag) && !string.IsNullOrWhiteSpace(translatedNameTag))
		{
			SetItemTextInTwoRows();
			itemText.text = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Skin");
			itemSecondText.text = translatedNameTag;
		}
		else
		{
			itemText.text = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_NoNameSkin");
		}

		itemImage.gameObject.SetActive(true);
		// The icon is loaded from Resources by the skin's lootBoxImage path, so that path must
		// name a sprite under a Resources folder.
		itemImage.sprite = Resources.Load<Sprite>(skin.lootBoxImage);
	}

	/// <summary>
	/// Each skin tier method sets the sprites, the name colour, the particle prefabs and the glow.
	/// Text and icon are set by SetItemTypeSkin.
	/// </summary>
	private void SetItemTypeSkinNormal(SkinData skinData)
	{
		stripeBarImage.sprite = skinNormalBarSprite;
		itemBackground.sprite = skinNormalBackgroundSprite;
		itemSecondText.color = skinNormalNameColor;

		LoadSparklesParticles(skinNormalSparkles);
		LoadStaticShineParticles(skinNormalStaticShine);
		LoadDynamicShineParticles(skinNormalDynamicShine);

		SetColorOfGlow(skinNormalGlowColor);
	}

	private void SetItemTypeSkinSpecial(SkinData skinData)
	{
		stripeBarImage.sprite = skinSpecialBarSprite;
		itemBackground.sprite = skinSpecialBackgroundSprite;
		itemSecondText.color = skinSpecialNameColor;

		LoadSparklesParticles(skinSpecialSparkles);
		LoadStaticShineParticles(skinSpecialStaticShine);
		LoadDynamicShineParticles(skinSpecialDynamicShine);

		SetColorOfGlow(skinSpecialGlowColor);
	}

	private void SetItemTypeSkinLegendary(SkinData skinData)
	{
		stripeBarImage.sprite = skinLegendaryBarSprite;
		itemBackground.sprite = skinLegendaryBackgroundSprite;
		itemSecondText.color = skinLegendaryNameColor;

		LoadSparklesParticles(skinLegendarySparkles);
		LoadStaticShineParticles(skinLegendaryStaticShine);
		LoadDynamicShineParticles(skinLegendaryDynamicShine);

		SetColorOfGlow(skinLegendaryGlowColor);
	}

	/// <summary>
	/// Chooses the plural form by count: 1 gives One, up to 4 gives Few and 5 or more gives Many,
	/// so 0 and negative counts fall into Few. For example, 3 gives "3 " + Card_Few + " " +
	/// Skin_Few, and 7 uses both Many strings.
	/// </summary>
	private string GetCardText(int value)
	{
		string text = value + " ";
		if (value == 1)
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Card_One");
		}
		else if (value <= 4)
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Card_Few");
		}
		else
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Card_Many");
		}

		text += " ";

		if (value == 1)
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Skin_One");
		}
		else if (value <= 4)
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Skin_Few");
		}
		else
		{
			text += Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Skin_Many");
		}

		return text;
	}

	/// <summary>
	/// Same count split as GetCardText: 1 gives One, 4 gives Few and 5 gives Many.
	/// </summary>
	private string GetMoneySuffix(int money)
	{
		if (money == 1)
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Money_One");
		}
		else if (money <= 4)
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Money_Few");
		}
		else
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Money_Many");
		}
	}

	/// <summary>
	/// Same split as GetMoneySuffix, using the diamond strings.
	/// </summary>
	private string GetDiamondsSuffix(int diamonds)
	{
		if (diamonds == 1)
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Diamonds_One");
		}
		else if (diamonds <= 4)
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Diamonds_Few");
		}
		else
		{
			return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces("LootBoxDrop_Diamonds_Many");
		}
	}

	/// <summary>
	/// The offset is added to the current position, so each call raises the text again. The setup
	/// path calls this once per panel.
	/// </summary>
	private void SetItemTextInTwoRows()
	{
		itemText.GetComponent<RectTransform>().anchoredPosition += Vector2.up * mainTextOffsetWhenTwoLines;
	}

	public void OnClickOK()
	{
		Singleton<AudioController>.instance.Play("snd_button", null, false, false);

		// A remaining entry means another box result is waiting. Reloading the active scene runs
		// Awake again, which takes that next entry.
		if (lootBoxesManager.lootBoxToOpen.Count > 0)
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		else
		{
			Singleton<AudioController>.instance.ResetBackgroundLowPassFilter();
			LoadingCanvasController.LoadScene("MainMenu");
		}
	}

	private void LoadSparklesParticles(GameObject particlesPrefab)
	{
		if (particlesPrefab != null)
		{
			GameObject sparkles = Object.Instantiate(particlesPrefab, base.transform);
			// The new instance starts as the last child. Moving it to childCount - 2 places it
			// just before the previous last child, which stays drawn over the sparkles. For
			// example, with 6 children after instantiation, it moves from index 5 to 4.
			sparkles.transform.SetSiblingIndex(base.transform.childCount - 2);
		}
	}

	private void LoadStaticShineParticles(GameObject staticShinePrefab)
	{
		if (staticShinePrefab != null)
		{
			// Parented under ShineParticlesOrigin so it follows that anchor. The reference is kept
			// so the shine can be restarted later.
			Transform parent = base.transform.FindDeepChild("ShineParticlesOrigin");
			staticShineParticlesSystem = Object.Instantiate(staticShinePrefab, parent);
		}
	}

	/// <summary>
	/// Calls Stop, Clear and Play on every ParticleSystem under root, including the root's own, so
	/// a restart drops leftover particles and emission begins from scratch.
	/// </summary>
	private void RestartParticlesEmmitter(GameObject root)
	{
		ParticleSystem[] particleSystems = root.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].Stop();
			particleSystems[i].Clear(withChildren: true);
			particleSystems[i].Play();
		}
	}

	/// <summary>
	/// Does nothing when the tier had no static shine prefab.
	/// </summary>
	public void StartStaticShineParticles()
	{
		if (staticShineParticlesSystem != null)
		{
			RestartParticlesEmmitter(staticShineParticlesSystem);
		}
	}

	public void StartDynamicParticles()
	{
		if (dynamicShineParticlesSystem != null)
		{
			RestartParticlesEmmitter(dynamicShineParticlesSystem);
		}
	}

	private void LoadDynamicShineParticles(GameObject dynamicShinePrefab)
	{
		if (dynamicShinePrefab != null)
		{
			Transform parent = base.transform.FindDeepChild("DynamicShineOrigin");
			dynamicShineParticlesSystem = Object.Instantiate(dynamicShinePrefab, parent);
		}
	}

	/// <summary>
	/// Keeps the tier's RGB but sets alpha to zero, so the glow stays hidden until
	/// PlayGlowAnimation drives the alpha.
	/// </summary>
	private void SetColorOfGlow(Color color)
	{
		glowImage.color = new Color(color.r, color.g, color.b, 0f);
	}

	public void PlayGlowAnimation()
	{
		// Ping-pongs the alpha between glowMin and glowMax every glowTime seconds, starting after
		// glowDelay. Each value is passed by name to GlowAnimationProgress, and no end to the loop
		// is set here.
		iTween.ValueTo(base.gameObject, iTween.Hash("from", glowMin, "to", glowMax, "time", glowTime, "easetype", glowEasyType, "onupdate", "GlowAnimationProgress", "loopType", iTween.LoopType.pingPong, "delay", glowDelay));
	}

	private void GlowAnimationProgress(float newAlpha)
	{
		glowImage.color = new Color(glowImage.color.r, glowImage.color.g, glowImage.color.b, newAlpha);
		// The white image's scale follows the alpha linearly: an alpha of glowMin gives
		// glowWhiteMin, and glowMax gives glowWhiteMax.
		float whiteScale = NormalizeValue(glowWhiteMin, glowWhiteMax, newAlpha, glowMin, glowMax);
		glowWhiteImage.transform.localScale = new Vector3(whiteScale, whiteScale);
		// The white image's alpha only rises. After the first peak it stays at the highest alpha
		// reached, while the coloured glow keeps pulsing.
		if (newAlpha > glowWhiteImage.color.a)
		{
			glowWhiteImage.color = new Color(glowWhiteImage.color.r, glowWhiteImage.color.g, glowWhiteImage.color.b, newAlpha);
		}
	}

	/// <summary>
	/// Remaps x linearly from [xMin, xMax] onto [a, b]. With the defaults glowMin 0, glowMax 1, a
	/// 1, b 1.025 and x 0.5: 1 + 0.5 × 0.025 / 1 = 1.0125. xMin and xMax must differ, or the
	/// division by zero gives a non-finite scale.
	/// </summary>
	private float NormalizeValue(float a, float b, float x, float xMin, float xMax)
	{
		return a + ((x - xMin) * (b - a)) / (xMax - xMin);
	}
}
