/*
 * List of SkillInfo entries with lookup by skill type, returning the first match or null;
 * GetAllSkills hands out the live list.
 */
using System.Collections.Generic;

public class SkillsInfo
{
    protected List<SkillInfo> skills = new List<SkillInfo>();

    public void AddSkill(SkillInfo skillInfo)
    {
        skills.Add(skillInfo);
    }

    public List<SkillInfo> GetAllSkills()
    {
        return skills;
    }

    public SkillInfo GetSkill(SkillTypes skillType)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillType == skillType)
                return skills[i];
        }
        return null;
    }
}
