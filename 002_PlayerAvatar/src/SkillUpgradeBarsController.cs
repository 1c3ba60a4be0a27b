/*
 * Sets up every SkillUpgradeBar below this object from the skill table and the player's saved
 * levels. Awake sets the panel title. Start runs after the bars' own Awake has cached their
 * references, and for each bar it sizes the points, sets the price or hides the button, and fills
 * in one point per owned level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradeBarsController : MonoBehaviour
{
    private void Awake()
    {
        // The title is set only when a UITitlePanel exists in the scene.
        UITitlePanel uiTitlePanel = FindObjectOfType<UITitlePanel>();

        if(uiTitlePanel != null)
        {
            uiTitlePanel.SetTitle(Singleton<LanguageController>.instance.GetStringWithSpaces("SkillsPanel_Title"));
        }
    }

    private void Start()
    {
        InitializeSkillBars();
    }

    private void InitializeSkillBars()
    {
        SkillUpgradeBar[] skillBars = GetComponentsInChildren<SkillUpgradeBar>();

        foreach(SkillUpgradeBar skillUpgradeBar in skillBars)
        {
            InitializeSkillBar(skillUpgradeBar);
        }
    }
    
    private void InitializeSkillBar(SkillUpgradeBar skillUpgradeBar)
    {
        SkillTypes skillType = skillUpgradeBar.skillType;

        SkillInfo currentSkillInfo = Singleton<SkillsInfoManager>.instance.GetSkillsInfo().GetSkill(skillType);

        // A skill type with no table entry throws. The exception leaves out of the loop in
        // InitializeSkillBars, so later bars stay uninitialized.
        if (currentSkillInfo == null)
        {
            throw new System.Exception("skillInfo == null FATAL EXCEPTION skillName=" + skillType.ToString());
        }

        Skill playerSkill = Singleton<UserPreferences>.instance.playerData.playerSkills.GetSkill(skillType);

        // Must come before FillBarWithSkillPoints, because the points take the width computed
        // here.
        skillUpgradeBar.SetMaxPointsInBar(currentSkillInfo.GetLevelsCount());

        int currentSkillLevel = 0;
        
        if(playerSkill != null)
        {
            currentSkillLevel = playerSkill.currentLevel;
        }

        // A maxed skill shows int.MaxValue as its price and has its button object deactivated.
        // Otherwise the next level's price is shown; for example, level 2 shows GetPrice(3).
        if (currentSkillLevel == currentSkillInfo.GetLevelsCount())
        {
            skillUpgradeBar.SetDiamondsPrice(int.MaxValue);
            skillUpgradeBar.SetButtonVisibility(false);
        }
        else
        {
            skillUpgradeBar.SetDiamondsPrice(currentSkillInfo.GetPrice(currentSkillLevel + 1));
        }

        skillUpgradeBar.FillBarWithSkillPoints(currentSkillLevel);
    }
}
