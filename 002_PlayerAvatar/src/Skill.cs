/*
 * Serializable pair of a skill type and its level; SetNewLevel does the same as assigning
 * currentLevel directly.
 */
using System;


[Serializable]
public class Skill
{
    public SkillTypes skillType;

    public int currentLevel;

    public Skill(SkillTypes skillType, int currentLevel)
    {
        this.skillType = skillType;
        this.currentLevel = currentLevel;
    }

    public void SetNewLevel(int currentLevel)
    {
        this.currentLevel = currentLevel;
    }
}
