/*
 * Builds a player's effective statistics by copying a base statistics object and adding each
 * skill's values for its current level. Fields are found by reflection over the public instance
 * fields of the statistics type, and subclasses decide how a float is read from and written to a
 * field. A skill value reaches a field only when the field's MapAtributeToVariable name equals the
 * value's key.
 */
using System.Collections.Generic;
using System.Reflection;

public abstract class CalculateStatistics<Stats> where Stats : new()
{
    protected abstract void SetFieldValue(Stats instance, FieldInfo fieldInfo, float value);
    protected abstract float GetFieldValue(Stats instance, FieldInfo fieldInfo);

    public Stats Calulate(Stats stats, PlayerSkills skills, SkillsInfo skillsInfo)
    {
        Stats fullStatistics = CopyValuesFormBaseStatistics(stats);

        List<Skill> allSkills = skills.GetAllSkills();

        for (int i = 0; i < allSkills.Count; i++)
        {
            SkillInfo skillInfo = skillsInfo.GetSkill(allSkills[i].skillType);
            ParseSkill(fullStatistics, allSkills[i], skillInfo);
        }

        return fullStatistics;
    }

    private Stats CopyValuesFormBaseStatistics(Stats stats)
    {
        // Totals go into a fresh instance instead of the passed base object; SetFieldValue writes
        // into whatever objects that new instance holds.
        Stats statsCopy = new Stats();

        FieldInfo[] fields = typeof(Stats).GetFields(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < fields.Length; i++)
        {
            float value = GetFieldValue(stats, fields[i]);
            SetFieldValue(statsCopy, fields[i], value);
        }

        return statsCopy;
    }

    private void ParseSkill(Stats stats, Skill skill, SkillInfo skillInfo)
    {
        Dictionary<string, float> valueLevels = skillInfo.GetValues(skill.currentLevel);

        FieldInfo[] fields = typeof(Stats).GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (var attributeValue in valueLevels)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                MapAtributeToVariable att = fields[i].GetCustomAttribute<MapAtributeToVariable>();
                if (att == null)
                    continue;

                // Keys without a matching field are skipped. A base value of 1.5 plus a level
                // value of 0.25 under the same name gives 1.75, and two skills with the same key
                // both add.
                if (att.GetAtributeName() != attributeValue.Key)
                    continue;

                float sum = GetFieldValue(stats, fields[i]) + attributeValue.Value;

                SetFieldValue(stats, fields[i], sum);
                // Stops at the first matching field, so a name shared by two fields only updates
                // the first in reflection order.
                break;
            }
        }
    }
}

public class CaluclateCurrentPlayerStatistics : CalculateStatistics<PlayerAvatar.PlayerStatistics>
{
    protected override float GetFieldValue(PlayerAvatar.PlayerStatistics instance, FieldInfo fieldInfo)
    {
        // The cast means each field must hold a PlayerAvatar.Statistic; reading and writing go
        // through its BaseValue.
        return ((PlayerAvatar.Statistic)fieldInfo.GetValue(instance)).BaseValue;
    }

    protected override void SetFieldValue(PlayerAvatar.PlayerStatistics instance, FieldInfo fieldInfo, float value)
    {
        ((PlayerAvatar.Statistic)fieldInfo.GetValue(instance)).BaseValue = value;
    }
}
