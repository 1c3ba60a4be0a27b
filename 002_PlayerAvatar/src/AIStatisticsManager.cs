using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the computer opponent for a world level. The world's bots order names the bot, the
/// player's AI modifier (-2..3) moves it weaker or stronger, and the bot's number sets its tuning
/// asset (Resources AIParameters/Bot_N), its skill levels and its super powers. The last opponent
/// is kept, so the versus screen and the match that follows get the same one.
/// </summary>
public class AIStatisticsManager : Singleton<AIStatisticsManager>
{
    private const int MIN_BOT_ID = 1;
    private const int MAX_BOT_ID = 10;
    private const string AI_PARAMETERS_PATH = "AIParameters/Bot_";

    private int cachedWorldId;
    private int cachedBotId;
    private AIStatistics cachedStatistics;

    public AIStatistics GetAIStatistics(int worldId, int levelsCompleted)
    {
        int botId = Singleton<Worlds.WorldsManager>.instance.GetWorld(worldId).GetBotId(levelsCompleted);
        botId = Mathf.Clamp(botId + Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier, MIN_BOT_ID, MAX_BOT_ID);

        if (cachedStatistics == null || cachedWorldId != worldId || cachedBotId != botId)
        {
            cachedWorldId = worldId;
            cachedBotId = botId;
            AIParameters parameters = Resources.Load<AIParameters>(AI_PARAMETERS_PATH + botId);
            cachedStatistics = new AIStatistics(botId, parameters, CreateSkills(botId), CreateSuperPowers(botId));
        }

        return cachedStatistics;
    }

    /// <summary>
    /// Every skill at the bot's share of its levels: the weakest bot has none, the strongest all.
    /// </summary>
    private PlayerSkills CreateSkills(int botId)
    {
        PlayerSkills skills = new PlayerSkills();
        foreach (SkillInfo skillInfo in Singleton<SkillsInfoManager>.instance.GetSkillsInfo().GetAllSkills())
        {
            skills.SetSkillLevel(skillInfo.skillType, ScaleToBot(botId, skillInfo.GetLevelsCount()));
        }
        return skills;
    }

    /// <summary>
    /// The powers a player would have unlocked at the bot's share of the highest unlock level (the
    /// first power always), each at the bot's share of its levels.
    /// </summary>
    private List<PlayerSuperPower> CreateSuperPowers(int botId)
    {
        SuperPowerDataManager dataManager = Singleton<SuperPowerDataManager>.instance;
        List<SuperPowers.SuperPower> powers = dataManager.GetSuperPowersByUnlockLevel();
        int unlockedLevel = ScaleToBot(botId, dataManager.GetBaseSuperPowerList(powers[powers.Count - 1]).GetUnlockLevel());

        List<PlayerSuperPower> superPowers = new List<PlayerSuperPower>();
        foreach (SuperPowers.SuperPower power in powers)
        {
            ISuperPowerDataList data = dataManager.GetBaseSuperPowerList(power);
            if (superPowers.Count == 0 || data.GetUnlockLevel() <= unlockedLevel)
            {
                superPowers.Add(new PlayerSuperPower(power, ScaleToBot(botId, data.GetMaxLevel())));
            }
        }
        return superPowers;
    }

    /// <summary>
    /// 0 for the weakest bot up to max for the strongest.
    /// </summary>
    private int ScaleToBot(int botId, int max)
    {
        return (botId - MIN_BOT_ID) * max / (MAX_BOT_ID - MIN_BOT_ID);
    }
}
