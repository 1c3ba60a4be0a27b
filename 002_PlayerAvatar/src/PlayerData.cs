/// <summary>
/// Serializable record of one player's saved state: settings, currencies, progression objects for
/// skins, skills, super powers and experience, the loot box inventory and open counts, ad and game
/// counters, purchase flags and card counts. The field initializers are the values a new player
/// starts with.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public bool music = true;
    public bool sound = true;

    /// <summary>
    /// A fresh record starts with 500 money and 5 gems; PlayerCurrency reads and writes these two
    /// fields.
    /// </summary>
    public int money = 500;
    public int gems = 5;

    public int storyModePickedLevel = 1;

    public PlayerSkins skins = new PlayerSkins();
    public PlayerSkills playerSkills = new PlayerSkills();
    public PlayerSuperPowers playerSuperPowers = new PlayerSuperPowers();
    public PlayerXp xp = new PlayerXp();

    public LootBoxesInInventory lootBoxesInInventory = new LootBoxesInInventory();
    public HowManyTimesOpenedLootBoxTypes howManyTimesOpenedLootBoxTypes = new HowManyTimesOpenedLootBoxTypes();
    public int displayedInterstitialAdsNumber = 0;
    public int watchedV4VCAdsNumber = 0;
    public int completedGamesNumber = 0;
    public int winGamesNumber = 0;
    public int gameRuns = 0;

    public string playerName = "";
    public string userId = "";
    public string saveDate = "";

    public bool gameRated = false;
    public bool showBasicTutorial = true;
    public bool adsDisabled_IAP = false;
    public bool allLevelsUnlocked_IAP = false;
    public bool vip = false;
    /// <summary>
    /// Card counts per skin rarity; PlayerXpManager adds level-up card rewards to the special and
    /// legendary ones.
    /// </summary>
    public int cardsSkinNormal = 0;
    public int cardsSkinSpecial = 0;
    public int cardsSkinLegendary = 0;
    public bool noFreeLootBoxMessageShown = false;
    public bool RODOAccepted = false;
    public bool showSuperPowerTutorial = false;
    public int chestsButtonNotifications = 0;
    public float worldsListOffset = 0.0f;
    public int aiStatisticsModifier = 0;
}
