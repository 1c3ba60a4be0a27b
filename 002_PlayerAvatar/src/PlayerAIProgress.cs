/*
 * Shifts the saved aiStatisticsModifier in player data up by one or down by one or two, clamping
 * it after each change to the range -2 to 3; nothing here saves the preferences.
 */
using UnityEngine;

public class PlayerAIProgress
{
    private const int MIN_AI_LEVEL = -2;
    private const int MAX_AI_LEVEL = 3;

    public static void IncrementPlayerLevel()
    {
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier++;
        // Clamping after the step keeps repeated calls at the bound: 3 incremented becomes 4, then
        // goes back to 3.
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier = Mathf.Clamp(Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier, MIN_AI_LEVEL, MAX_AI_LEVEL);
    }

    public static void DecreaseSoft()
    {
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier--;
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier = Mathf.Clamp(Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier, MIN_AI_LEVEL, MAX_AI_LEVEL);
    }

    public static void DecreaseHard()
    {
        // From -1 this gives -3, which the clamp raises to -2.
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier -= 2;
        Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier = Mathf.Clamp(Singleton<UserPreferences>.instance.playerData.aiStatisticsModifier, MIN_AI_LEVEL, MAX_AI_LEVEL);
    }
}
