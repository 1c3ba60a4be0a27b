/*
 * Describes one skill loaded from a file: its per-level prices, whose count sets the number of
 * levels, and the attributes it changes, each with start and end values. A level's value for an
 * attribute is interpolated linearly and summed over targets with the same name.
 */
using System;
using System.Collections.Generic;

public class SkillInfo
{
    public string pathToFile;

    public SkillTypes skillType;

    public List<int> prices = new List<int>();

    public List<AttributeTarget> skillTargets = new List<AttributeTarget>();

    public SkillInfo(SkillTypes skillType, string pathToFile)
    {
        this.skillType = skillType;
        this.pathToFile = pathToFile;
    }

    public void AddPrice(int price)
    {
        prices.Add(price);
    }

    public void AddTarget(AttributeTarget target)
    {
        skillTargets.Add(target);
    }

    public float GetValueForTarget(string reflectedName, int currentLevel)
    {
        float valueFromSkill = 0;

        // Level 0 or below contributes nothing, so the result is 0.
        if (currentLevel > 0)
        {
            // Levels above the last priced one are treated as the top level; with three prices,
            // level 7 gives the same value as level 3.
            if (currentLevel > prices.Count)
            {
                currentLevel = prices.Count;
            }

            for (int i = 0; i < skillTargets.Count; i++)
            {
                if (skillTargets[i].attributeName == reflectedName)
                {
                    float variableRange = skillTargets[i].endValue - skillTargets[i].startValue;
                    // Linear between start and end; with 5 levels, 10 to 20 gives 12.5 at level 2.
                    // A single level gives the start value.
                    float calculatedValue = skillTargets[i].startValue + (variableRange / Math.Max(prices.Count - 1, 1)) * (currentLevel - 1);
                    // Rounded to two decimals with halves going away from zero, so 0.125 becomes
                    // 0.13.
                    valueFromSkill += (float) Math.Round(calculatedValue ,2, MidpointRounding.AwayFromZero);
                }
            }
        }

        return valueFromSkill;
    }

    public Dictionary<string, float> GetValues(int currentLevel)
    {
        Dictionary<string, float> returnedDict = new Dictionary<string, float>();
        for (int i = 0; i < skillTargets.Count; i++)
        {
            float value = GetValueForTarget(skillTargets[i].attributeName, currentLevel);
            // A duplicate attribute name already holds the sum, so it is set again.
            returnedDict[skillTargets[i].attributeName] = value;
        }

        return returnedDict;
    }

    public int GetLevelsCount()
    {
        return prices.Count;
    }

    public int GetPrice(int level)
    {
        // Level 0 or below costs nothing, and a level above the price count returns the last
        // price.
        if (level <= 0)
        {
            return 0;
        }
        else
        {
            if (level > prices.Count)
            {
                level = prices.Count;
            }

            // Levels are 1-based, so level 1 reads prices[0].
            return prices[level - 1];
        }
    }
}
