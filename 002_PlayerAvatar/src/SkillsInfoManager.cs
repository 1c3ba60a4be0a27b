/*
 * Builds the skill definitions once in Awake. It caches the public instance fields of
 * PlayerAvatar.PlayerStatistics, creates one SkillInfo per SkillTypes value with a resource path,
 * then reads each skill's INI text asset. From section info it takes price_1, price_2 and so on as
 * the level prices. For each cached field carrying MapAtributeToVariable, it reads start_value and
 * end_value from the section the attribute names. GetSkillsInfo returns the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class SkillsInfoManager : Singleton<SkillsInfoManager>
{
    FieldInfo[] fields;
    private SkillsInfo skillsInfo;
    private const string basePathToFile = "skills/";
    private const string sectionInfo = "info";
    private const string keyPricePrefix = "price_";
    private const string keyStartValue = "start_value";
    private const string keyEndValue = "end_value";

#region File path names
    private const string Serve = "Serve";
    private const string Attack = "Attack";
    private const string Motorics = "Motorics";
    private const string Miscellaneous = "Miscellaneous";
    private const string ServePower = "ServePower";
    private const string ServeTechnique = "ServeTechnique";
    private const string AirAttackPower = "AirAttackPower";
    private const string GroundAttackRange = "GroundAttackRange";
    private const string JumpHeight = "JumpHeight";
    private const string MovementSpeed = "MovementSpeed";
    private const string MaxStamina = "MaxStamina";
    private const string StaminaRestore = "StaminaRestore";
    private const string SuperpowerChargeSpeed = "SuperpowerChargeSpeed";
    private const string Negotiations = "Negotiations";

#endregion

    /// <summary>
    /// Builds a Resources path without extension; SkillTypes.JumpHeight gives
    /// skills/Attack/JumpHeight, and a type with no case gets only the skills/ prefix.
    /// </summary>
    private string GetPathToFile(SkillTypes enumType)
    {
        string path = basePathToFile;
        switch (enumType)
        {
            case SkillTypes.ServePower:
                path += Serve + "/" + ServePower;
                break;
            case SkillTypes.ServeTechnique:
                path += Serve + "/" + ServeTechnique;
                break;
            case SkillTypes.AirAttackPower:
                path += Attack + "/" + AirAttackPower;
                break;
            case SkillTypes.GroundAttackRange:
                path += Attack + "/" + GroundAttackRange;
                break;
            case SkillTypes.JumpHeight:
                path += Attack + "/" + JumpHeight;
                break;
            case SkillTypes.MovementSpeed:
                path += Motorics + "/" + MovementSpeed;
                break;
            case SkillTypes.MaxStamina:
                path += Motorics + "/" + MaxStamina;
                break;
            case SkillTypes.StaminaRestore:
                path += Motorics + "/" + StaminaRestore;
                break;
            case SkillTypes.SuperpowerChargeSpeed:
                path += Miscellaneous + "/" + SuperpowerChargeSpeed;
                break;
            case SkillTypes.Negotiations:
                path += Miscellaneous + "/" + Negotiations;
                break;
            default:
                break;
        }
        return path;
    }

    public void Awake()
    {
        // Fields must be cached before LoadSkills, because LoadSkill maps attributes from them,
        // and PrepareSkillsToLoad must create skillsInfo before LoadSkills reads it.
        GetFields();

        PrepareSkillsToLoad();
        LoadSkills();
    }

    private void GetFields()
    {
        // Get the public fields.
        fields = typeof(PlayerAvatar.PlayerStatistics).GetFields(BindingFlags.Instance | BindingFlags.Public);
    }

    public SkillsInfo GetSkillsInfo()
    {
        return skillsInfo;
    }

    private void PrepareSkillsToLoad()
    {
        skillsInfo = new SkillsInfo();
        // Every SkillTypes value gets an entry, including any value that falls to the default path
        // case.
        SkillTypes[] values = (SkillTypes[])Enum.GetValues(typeof(SkillTypes));
        for (int i = 0; i < values.Length; i++)
        {
            string pathToFile = GetPathToFile(values[i]);
            skillsInfo.AddSkill(new SkillInfo(values[i], pathToFile));
        }
    }

    private void LoadSkills()
    {
        List<SkillInfo> allSkills = skillsInfo.GetAllSkills();

        for (int i = 0; i < allSkills.Count; i++)
        {
            LoadSkill(allSkills[i]);
        }
    }

    private void LoadSkill(SkillInfo skillInfo)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(skillInfo.pathToFile);
        INIParser ini = new INIParser();

        ini.Open(textAsset);

        // Price keys are 1-based and read in sequence; the loop stops at the first missing key, so
        // a file with price_1, price_2 and price_4 yields two levels.
        int priceCounter = 1;
        while (true)
        {
            string keyPrice = keyPricePrefix + priceCounter.ToString();

            // The section check sits inside the loop, so a file without an info section yields no
            // prices and therefore no levels.
            if (!ini.IsSectionExists(sectionInfo) ||
               !ini.IsKeyExists(sectionInfo, keyPrice))
                break;

            int readedPrice = ini.ReadValue(sectionInfo, keyPrice, int.MaxValue);
            skillInfo.AddPrice(readedPrice);
            priceCounter++;
        }

        for (int i = 0; i < fields.Length; i++)
        {
            // Only fields carrying MapAtributeToVariable are mapped; the name it returns serves
            // both as the INI section and as the target's attribute name.
            MapAtributeToVariable attribute = fields[i].GetCustomAttribute<MapAtributeToVariable>();
            if(attribute != null)
            {
                string section = attribute.GetAtributeName();
                if (ini.IsSectionExists(section))
                {
                    // Both keys must exist; a section missing either one adds no target, and
                    // GetValueForTarget then returns 0 for that name.
                    if (ini.IsKeyExists(section, keyStartValue) && ini.IsKeyExists(section, keyEndValue))
                    {
                        // Read as double and narrowed to float.
                        float startValue = (float)ini.ReadValue(section, keyStartValue, 0d);
                        float endValue = (float)ini.ReadValue(section, keyEndValue, 0d);

                        skillInfo.AddTarget(new AttributeTarget(section, startValue, endValue));
                    }
                }
            }
        }

        ini.Close();
    }
}
