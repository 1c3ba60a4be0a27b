/*
 * Serializable store of the player's skill levels as a list of Skill entries, one per skill type
 * when entries are added through SetSkillLevel. GetSkill finds the first entry of a type, and
 * SetSkillLevel updates that entry or appends a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PlayerSkills
{
    [SerializeField]
    private List<Skill> playerSkills = new List<Skill>();

    public void ResetSkill(SkillTypes skillType)
    {
        Skill skill = GetSkill(skillType);
        if (skill != null)
        {
            // Walks backwards so RemoveAt does not shift an unvisited entry into the current
            // index; every entry of the type is removed.
            for (int i = playerSkills.Count - 1; i >= 0; i--)
            {
                if (playerSkills[i].skillType == skillType)
                {
                    playerSkills.RemoveAt(i);
                }
            }
        }
    }

    public void ResetAllSkills()
    {
            playerSkills = new List<Skill>();
    }

    public Skill GetSkill(SkillTypes skillType)
    {
        for (int i = 0; i < playerSkills.Count; i++)
        {
            if (playerSkills[i].skillType == skillType)
                return playerSkills[i];
        }
        return null;
    }

    public List<Skill> GetAllSkills()
    {
        // Returns the live list, so changes made by the caller alter this store.
        return playerSkills;
    }

    public void SetSkillLevel(SkillTypes skillType, int level)
    {
        Skill skill = GetSkill(skillType);
        if (skill != null)
        {
            skill.currentLevel = level;
        }
        else
        {
            playerSkills.Add(new Skill(skillType, level));
        }
    }
}
