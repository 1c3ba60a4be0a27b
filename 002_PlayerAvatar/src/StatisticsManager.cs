/*
 * Singleton components that load base statistics from an INI text asset in Resources when they
 * wake. Awake runs in a fixed order: the subclass sets the file path and value key, the public
 * instance fields of the statistics type are cached, then each field carrying
 * MapAtributeToVariable is filled from the section with that attribute's name.
 * PlayerBaseStatisticsManager reads BasePlayerStatistics with the key "value".
 */
using System;
using System.Reflection;
using UnityEngine;

public class PlayerBaseStatisticsManager : StatisticsManager<PlayerBaseStatisticsManager, PlayerAvatar.PlayerStatistics>
{
    protected override void InitPathToFileAndValueKey()
    {
        this.pathToFile = "BasePlayerStatistics";
        this.valueKey = "value";
    }

    protected override void SetFieldValue(PlayerAvatar.PlayerStatistics instance, FieldInfo fieldInfo, float value)
    {
        ((PlayerAvatar.Statistic)fieldInfo.GetValue(instance)).BaseValue = value;
    }
}

public abstract class StatisticsManager<Singleton, Stats> : global::Singleton<Singleton> where Singleton : MonoBehaviour where Stats : new()
{
    private FieldInfo[] fields;

    protected string pathToFile;
    protected string valueKey;

    private Stats statistics;

    protected abstract void InitPathToFileAndValueKey();
    protected abstract void SetFieldValue(Stats instance, FieldInfo fieldInfo, float value);

    private void Awake()
    {
        InitPathToFileAndValueKey();
        GetFields();
        LoadPlayerStatistics();
    }

    private void GetFields()
    {
        this.fields = typeof(Stats).GetFields(BindingFlags.Instance | BindingFlags.Public);
    }

    private void LoadPlayerStatistics()
    {
        TextAsset iniFile = Resources.Load<TextAsset>(pathToFile);
        INIParser iniParser = new INIParser();
        iniParser.Open(iniFile);

        statistics = new Stats();
        for (int i = 0; i < fields.Length; i++)
        {
            MapAtributeToVariable att = fields[i].GetCustomAttribute<MapAtributeToVariable>();
            // Fields without the attribute keep whatever the Stats constructor gave them.
            if (att == null)
                continue;

            // Read as a double with default 0.0 and rounded to two decimals away from zero, so
            // 0.125 becomes 0.13.
            float value = (float)Math.Round(iniParser.ReadValue(att.GetAtributeName(), valueKey, 0.0), 2, MidpointRounding.AwayFromZero);
            SetFieldValue(statistics, fields[i], value);
        }

        iniParser.Close();
    }

    public Stats GetStatistics()
    {
        return statistics;
    }
}
