/*
 * Player experience levels and their rewards. PlayerXpDataLoader reads the PlayerExp INI asset
 * from Resources into one PlayerXpData per level, from section level_2 upward, plus a default
 * section used for any level without its own entry. PlayerXpManager loads both on Awake along with
 * the CardsRewards asset. AddExpAndUpdatePlayerData spends experience level by level, collecting
 * money, gems, loot boxes, super power unlocks and cards, then stores the new level and remainder,
 * saves, and publishes a RewardsLevelUp in Globals when the level changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Cost and rewards of one level; exp is the experience needed to advance to this level from the
/// one below.
/// </summary>
public class PlayerXpData
{
    public readonly int level;
    public readonly int exp;
    public readonly int money;
    public readonly int diamonds;
    public readonly bool grantLootBox;

    // LootBoxType -> chance(0-100)
    public readonly Dictionary<LootBoxType, int> lootBoxesChance;

    public PlayerXpData(int level, int exp, int money, int diamonds, Dictionary<LootBoxType, int> lootBoxesChance)
    {
        this.level = level;
        this.exp = exp;
        this.money = money;
        this.diamonds = diamonds;
        // grantLootBox is true only when at least one loot box chance is configured.
        if (lootBoxesChance.Count <= 0)
        {
            this.grantLootBox = false;
        }
        else
        {
            this.grantLootBox = true;
        }
        this.lootBoxesChance = lootBoxesChance;
    }

    public LootBoxType GetRandomLootBox()
    {
        // The integer Range excludes its upper bound, so randValue lies in 0..100.
        int randValue = UnityEngine.Random.Range(0, 101);
        int sum = 0;
        // Chances are walked in ascending order and summed. With COMMON 70, EPIC 25 and LEGENDARY
        // 5 the running sums are 5, 30 and 100, so a roll of 3 gives LEGENDARY, 20 gives EPIC and
        // 50 gives COMMON.
        foreach (var elem in lootBoxesChance.OrderBy(x => x.Value))
        {
            sum += elem.Value;

            if (randValue <= sum)
            {
                return elem.Key;
            }
        }

        // Reached only when the roll exceeds the sum of all chances, as with an empty dictionary.
        return LootBoxType.COMMON;
    }
}

public class PlayerXpDataLoader
{
    const string pathToFile = "PlayerExp";
    const string defaultSection = "default";
    const string levelSection = "level_";

    const string expKey = "exp";
    const string moneyKey = "money";
    const string diamondsKey = "diamonds";
    const string lootBoxesTypeKey = "loot_boxes_type";
    const string lootBoxesChanceKey = "loot_boxes_chance";

    public List<PlayerXpData> LoadPlayerXpData()
    {
        List<PlayerXpData> results = new List<PlayerXpData>();

        TextAsset asset = Resources.Load<TextAsset>(pathToFile);
        INIParser iniParser = new INIParser();
        iniParser.Open(asset);

        const int startLevel = 2;
        int levelId = startLevel;

        // Levels must be numbered without gaps: the first missing level_N section ends the list,
        // so the entry at index i describes level i + 2.
        while (true)
        {
            string levelName = levelSection + levelId.ToString();

            if (!iniParser.IsSectionExists(levelName))
                break;

            PlayerXpData playerXpData = GetPlayerXpDataFromHDD(iniParser, levelName, levelId);
            results.Add(playerXpData);
            levelId += 1;
        }

        iniParser.Close();

        return results;
    }

    public PlayerXpData LoadDefaultPlayerXpData()
    {
        TextAsset asset = Resources.Load<TextAsset>(pathToFile);
        INIParser iniParser = new INIParser();
        iniParser.Open(asset);

        // The default entry gets level -1, which never matches a level searched for in
        // GetPlayerXpData.
        PlayerXpData playerXpData = GetPlayerXpDataFromHDD(iniParser, defaultSection, -1);

        iniParser.Close();

        return playerXpData;
    }

    PlayerXpData GetPlayerXpDataFromHDD(INIParser ini, string section, int levelId)
    {
        // A missing exp falls back to int.MaxValue, which puts such a level practically out of
        // reach in the level-up loop.
        int exp = ini.ReadValue(section, expKey, int.MaxValue);
        int money = ini.ReadValue(section, moneyKey, 0);
        int diamonds = ini.ReadValue(section, diamondsKey, 0);
        // Both loot box keys hold '|'-separated integers at matching positions, such as types
        // "0|1" with chances "80|20". The two lists must be equally long and the chances must sum
        // to 100, otherwise an exception names the section.
        List<int> lootBoxesType = SplitStringToInt(ini.ReadValue(section, lootBoxesTypeKey, ""));
        List<LootBoxType> lootBoxesTypeList = ConvertListIntToListLootBoxType(lootBoxesType);
        List<int> lootBoxesChance = SplitStringToInt(ini.ReadValue(section, lootBoxesChanceKey, ""));

        if (lootBoxesTypeList.Count != lootBoxesChance.Count)
        {
            throw new System.Exception("lootBoxesType.Count != lootBoxesChance.Count; section=" + section + " levelId=" + levelId);
        }

        if (IsLootBoxesChanceEquals100(lootBoxesChance) == false)
        {
            throw new System.Exception("Loot Boxes Chance NOT Equals 100%; section=" + section + " levelId=" + levelId);
        }

        Dictionary<LootBoxType, int> lootBoxesDictionary = new Dictionary<LootBoxType, int>();
        for (int i = 0; i < lootBoxesTypeList.Count; i++)
        {
            // Add throws if a type is listed twice in the same section.
            lootBoxesDictionary.Add(lootBoxesTypeList[i], lootBoxesChance[i]);
        }

        return new PlayerXpData(levelId, exp, money, diamonds, lootBoxesDictionary);
    }

    List<int> SplitStringToInt(string text)
    {
        List<int> results = new List<int>();

        string[] splittedValues = text.Split('|');
        for (int i = 0; i < splittedValues.Length; i++)
        {
            int convertedInt = 0;
            // Each piece must parse as an integer; an empty value yields one empty piece, which
            // fails and throws.
            if (Int32.TryParse(splittedValues[i], out convertedInt))
            {
                results.Add(convertedInt);
            }
            else
            {
                throw new System.Exception("Can't parse array_string to int array; raw string=" + text);
            }
        }

        return results;
    }

    List<LootBoxType> ConvertListIntToListLootBoxType(List<int> ints)
    {
        List<LootBoxType> lootBoxesTypeList = new List<LootBoxType>();
        for (int i = 0; i < ints.Count; i++)
        {
            switch (ints[i])
            {
                // Only ids equal to COMMON, EPIC or LEGENDARY are accepted; any other number
                // throws.
                case (int)LootBoxType.COMMON:
                case (int)LootBoxType.EPIC:
                case (int)LootBoxType.LEGENDARY:
                    lootBoxesTypeList.Add((LootBoxType)ints[i]);
                    break;

                default:
                    throw new System.Exception("Unknown LootBoxId = " + ints[i]);
            }
        }

        return lootBoxesTypeList;
    }

    bool IsLootBoxesChanceEquals100(List<int> lootBoxesChance)
    {
        int sumOfChance = 0;
        for (int i = 0; i < lootBoxesChance.Count; i++)
        {
            sumOfChance += lootBoxesChance[i];
        }

        if (sumOfChance == 100)
        {
            return true;
        }

        return false;
    }
}

public class PlayerXpManager : Singleton<PlayerXpManager>
{
    PlayerXpData defaultPlayerXpData;
    List<PlayerXpData> listOfPlayerXpData;

    Globals globals;
    UserPreferences userPreferences;
    LootBoxesManager lootBoxesManager;
    SuperPowerDataManager superPowerDataManager;

    CardsRewards cardsRewards;

    void Awake()
    {
        globals = Globals.instance;
        userPreferences = UserPreferences.instance;
        lootBoxesManager = LootBoxesManager.instance;
        superPowerDataManager = SuperPowerDataManager.instance;

        PlayerXpDataLoader xpLoader = new PlayerXpDataLoader();
        this.defaultPlayerXpData = xpLoader.LoadDefaultPlayerXpData();
        this.listOfPlayerXpData = xpLoader.LoadPlayerXpData();

        cardsRewards = Resources.Load("CardsRewards") as CardsRewards;
    }

    public PlayerXpData GetPlayerXpData(int level)
    {
        // Linear search by level; a level with no section of its own, including any above the last
        // configured one, gets the default entry.
        PlayerXpData playerXp = null;
        for (int i = 0; i < listOfPlayerXpData.Count; i++)
        {
            if (listOfPlayerXpData[i].level == level)
            {
                playerXp = listOfPlayerXpData[i];

                break;
            }
        }

        if (playerXp == null)
        {
            playerXp = defaultPlayerXpData;
        }

        return playerXp;
    }

    public void AddExpAndUpdatePlayerData(int addXp)
    {
        int previousLevel = userPreferences.playerData.xp.GetCurrentLevel();
        int currentLevel = previousLevel;
        int newXp = userPreferences.playerData.xp.GetXp() + addXp;
        int moneyReward = 0;
        int diamondsReward = 0;
        List<PrizeTypeLootBox> lootBoxRewards = new List<PrizeTypeLootBox>();
        List<SuperPowers.SuperPower> superPowersUnlocks = new List<SuperPowers.SuperPower>();
        CardsReward cardsReward = new CardsReward();

        // Stored experience is progress inside the current level. With level 3, 40 stored and 100
        // gained, newXp is 140; level 4 costing 100 leaves 40, and level 5 costing 150 stops the
        // loop at level 4.
        while (true)
        {
            PlayerXpData nextLevelData = GetPlayerXpData(currentLevel + 1);

            if (newXp < nextLevelData.exp)
            {
                break;
            }
            else
            {
                newXp -= nextLevelData.exp;
                moneyReward += nextLevelData.money;
                diamondsReward += nextLevelData.diamonds;

                if (nextLevelData.grantLootBox == true)
                {
                    LootBoxType lootBoxType = nextLevelData.GetRandomLootBox();
                    // Loot boxes go to the inventory at once; the manager's returned flag is
                    // passed on as isLimitReached in the prize record.
                    bool isLimitReached = lootBoxesManager.AddLootBoxToInventory(lootBoxType);
                    lootBoxRewards.Add(new PrizeTypeLootBox(lootBoxType, isLimitReached));
                }
                superPowersUnlocks.AddRange(superPowerDataManager.GetSuperPowersOnLevel(currentLevel + 1));

                CardsRewardForLevel card = cardsRewards.rewards.Find(x => x.level == currentLevel + 1);
                if (card != null)
                {
                    // Only the last card reward met in this call is kept, so crossing two levels
                    // with card rewards grants just the later level's cards.
                    cardsReward = card.cardsReward;
                }

                currentLevel += 1;
            }
        }

        userPreferences.playerData.xp.SetCurrentLevel(currentLevel);
        userPreferences.playerData.xp.SetXp(newXp);
        PlayerCurrency.AddMoney(moneyReward);
        PlayerCurrency.AddGems(diamondsReward);

        AddCardsRewards(cardsReward);
        // Save runs after currencies and cards are applied, so one save covers all of this call's
        // changes.
        userPreferences.Save();

        if (previousLevel != currentLevel)
        {
            // Analytics and the Globals summary are produced only when at least one level was
            // gained; otherwise only the experience changes, and Save still runs.
            CustomAnalytics.AnalyticsController.OnLevelUp(currentLevel);
            globals.rewardsLevelUp = new RewardsLevelUp(previousLevel, currentLevel, moneyReward, diamondsReward, lootBoxRewards, superPowersUnlocks, cardsReward);
        }
    }

    private void AddCardsRewards(CardsReward cardsReward)
    {
        // Zero or negative amounts change nothing, and types other than Special and Legendary are
        // not added here.
        if(cardsReward.cardsAmount > 0)
        {
            switch (cardsReward.type)
            {
                case CardRewardType.Special:
                    userPreferences.playerData.cardsSkinSpecial = userPreferences.playerData.cardsSkinSpecial + cardsReward.cardsAmount;
                    break;
                case CardRewardType.Legendary:
                    userPreferences.playerData.cardsSkinLegendary = userPreferences.playerData.cardsSkinLegendary + cardsReward.cardsAmount;
                    break;
            }
        }
    }

    public float GetPlayerLevelProgress()
    {
        int playerLevel = UserPreferences.instance.playerData.xp.GetCurrentLevel();
        int playerXp = UserPreferences.instance.playerData.xp.GetXp();

        PlayerXpData levelData = GetPlayerXpData(playerLevel + 1);

        // The fraction of the next level's cost already earned, so 40 of 150 gives about 0.27.
        return ((float)playerXp / (float)levelData.exp);
    }

    /// <summary>
    /// Unity lists this in the component's context menu in the inspector, so 1000 experience can be
    /// added by hand.
    /// </summary>
    [ContextMenu("AddExp1000")]
    void AddExp1000()
    {
        AddExpAndUpdatePlayerData(1000);
    }
}

/// <summary>
/// Read-only summary of one level-up call: the levels before and after, the money and diamond
/// totals, and the collected loot boxes, super powers and card reward.
/// </summary>
public class RewardsLevelUp
{
    public readonly int previousLevel;
    public readonly int currentLevel;
    public readonly int totalMoney;
    public readonly int totalDiamonds;
    public readonly List<PrizeTypeLootBox> lootBoxes;
    public readonly List<SuperPowers.SuperPower> unlockedSuperPowers;
    public readonly CardsReward cardsReward;

    public RewardsLevelUp(int previousLevel, int currentLevel, int totalMoney, int totalDiamonds, List<PrizeTypeLootBox> lootBoxes, List<SuperPowers.SuperPower> unlockedSuperPowers, CardsReward cardsReward)
    {
        this.previousLevel = previousLevel;
        this.currentLevel = currentLevel;
        this.totalMoney = totalMoney;
        this.totalDiamonds = totalDiamonds;
        this.lootBoxes = lootBoxes;
        this.unlockedSuperPowers = unlockedSuperPowers;
        this.cardsReward = cardsReward;
    }
}
