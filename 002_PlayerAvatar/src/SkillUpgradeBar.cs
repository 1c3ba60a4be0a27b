/*
 * Drives one skill's upgrade row. It reads the player's saved level and the skill's level table,
 * charges gems for the next level, saves the new level and adds an animated point to the bar.
 * AddSkillPointOnButtonPress is the entry point from the child button: it checks the price against
 * the gem balance, opens the gem purchase panel when the player is short, and otherwise calls Buy.
 * A player skill with no saved entry is treated as level zero. SetMaxPointsInBar must run before
 * any point is created, because it resizes the width that every later point receives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradeBar : MonoBehaviour
{
    public SkillTypes skillType;
    /// <summary>
    /// Starts as the prefab's own width in Awake. SetMaxPointsInBar then replaces it with the width
    /// that fits the chosen point count.
    /// </summary>
    private float barPointWidth = 0;

    /// <summary>
    /// Seconds between points when FillingBarWithSkillPoints fills the bar.
    /// </summary>
    private float skillPointsAppearingDelay = 0.05f;

    private Transform upgradePointsOrigin;
    private GameObject upgradeBarPointPrefab;

    private SkillUpgradeBarButton button;

    private UserPreferences userPreferences;
    private SkillsInfoManager skillsInfoManager;

    private void Awake()
    {
        userPreferences = Singleton<UserPreferences>.instance;
        skillsInfoManager = Singleton<SkillsInfoManager>.instance;

        upgradePointsOrigin = transform.FindDeepChild("UpgradePoints");
        upgradeBarPointPrefab = Resources.Load("UpgradeBarPoint") as GameObject;
        // This prefab width defines the full bar width in SetMaxPointsInBar: 15 points plus 14
        // gaps.
        barPointWidth = upgradeBarPointPrefab.GetComponent<RectTransform>().sizeDelta.x;

        button = GetComponentInChildren<SkillUpgradeBarButton>();
    }

    public void AddSkillPointOnButtonPress()
    {
        // When the balance is below the next level's price, the gem purchase panel opens instead
        // of a purchase.
        if (!CanBuy())
        {
            UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.GEM);
            return;
        }

        if (!IsExistsGreaterLevel())
        {
            Debug.LogError("NIE ISTNIEJE WIEKSZY POZIOM A PRZYCISK DO KUPOWANIA JEST WIDOCZNY I KILKALNY");
            return;
        }

        Buy();
    }

    /// <summary>
    /// Returns the price of the level after the player's current one. For example, at level 2 of 5
    /// it returns GetPrice(3). At the last level it returns int.MaxValue, the same value the
    /// controller shows for a maxed skill.
    /// </summary>
    private int GetCurrentGemsPrice()
    {
        Skill currentSkill = userPreferences.playerData.playerSkills.GetSkill(skillType);
        SkillInfo skillInfo = skillsInfoManager.GetSkillsInfo().GetSkill(skillType);

        int currentLevel = 0;

        if (currentSkill != null)
        {
            currentLevel = currentSkill.currentLevel;
        }

        if (currentLevel == skillInfo.GetLevelsCount())
        {
            return int.MaxValue;
        }
        return skillInfo.GetPrice(currentLevel + 1);
    }



    private bool CanBuy()
    {
        if (PlayerCurrency.Gems >= GetCurrentGemsPrice())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True while a next level exists in the table. With no saved skill, it is true when the table
    /// has any level. Otherwise it is true when currentLevel + 1 is within the level count: level 4
    /// of 5 passes, 5 of 5 does not.
    /// </summary>
    private bool IsExistsGreaterLevel()
    {
        SkillInfo skillInfo = skillsInfoManager.GetSkillsInfo().GetSkill(skillType);
        Skill playerSkill = userPreferences.playerData.playerSkills.GetSkill(skillType);

        if (playerSkill == null)
        {
            if (skillInfo.GetLevelsCount() > 0)
            {
                return true;
            }
        }
        else if (playerSkill.currentLevel + 1 <= skillInfo.GetLevelsCount())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Buy checks neither affordability nor max level; AddSkillPointOnButtonPress does. The price
    /// is read before SetSkillLevel, so the gems charged are for the level being bought.
    /// </summary>
    public void Buy()
    {
        Skill currentSkill = userPreferences.playerData.playerSkills.GetSkill(skillType);
        SkillInfo skillInfo = skillsInfoManager.GetSkillsInfo().GetSkill(skillType);

        int currentLevel = 0;

        if (currentSkill != null)
        {
            currentLevel = currentSkill.currentLevel;
        }

        int newLevel = currentLevel + 1;

        PlayerCurrency.ConsumeGems(GetCurrentGemsPrice());

        userPreferences.playerData.playerSkills.SetSkillLevel(skillType, newLevel);
        userPreferences.Save();

        // Hides the button once the level just bought is the last one. With 5 levels, buying level
        // 5 gives 6 > 5 and hides it. Buying level 4 gives 5, which is not greater, so the price
        // of level 5 is shown.
        if(newLevel + 1 > skillInfo.GetLevelsCount())
        {
            button.DisappearButton();
        }
        else
        {
            // GetCurrentGemsPrice now reads the updated level, so this shows the price of the
            // following level.
            SetDiamondsPrice(GetCurrentGemsPrice());
        }

        Singleton<AudioController>.instance.Play("snd_skills_improve");
        // Adds one point for the new level, sized with the current barPointWidth.
        CreateSkillPoint();

        // The level reported is read back from the saved player data after the update.
        CustomAnalytics.AnalyticsController.OnBuySkill(
            skillType,
            userPreferences.playerData.playerSkills.GetSkill(skillType).currentLevel
        );
    }

    public void SetDiamondsPrice(int gemsPrice)
    {
        button.SetSkillUpgradePriceInGems(gemsPrice);
    }

    public void FillBarWithSkillPoints(int skillPoints)
    {
        StartCoroutine(FillingBarWithSkillPoints(skillPoints));
    }

    public void SetButtonVisibility(bool visible)
    {
        if (visible)
        {
            button.EnableButton();
        }
        else
        {
            button.DisableButton();
        }
    }

    /// <summary>
    /// Keeps the total bar width fixed at what 15 prefab-wide points and 14 gaps fill, then divides
    /// it among maxPoints points and maxPoints - 1 gaps. Example: prefab width 20 and spacing 4
    /// give a bar of 15*20 + 14*4 = 356, so 5 points are (356 - 16) / 5 = 68 wide each. A second
    /// call starts from the already changed width.
    /// </summary>
    public void SetMaxPointsInBar(int maxPoints)
    {
        float spacing = upgradePointsOrigin.GetComponent<HorizontalLayoutGroup>().spacing;
        float barWidth = 15 * barPointWidth + 14 * spacing;
        barPointWidth = (barWidth - (maxPoints - 1) * spacing) / maxPoints;
    }

    /// <summary>
    /// Parenting under the layout origin lets its HorizontalLayoutGroup place the point. Scale is
    /// reset to one after parenting.
    /// </summary>
    private void CreateSkillPoint()
    {
        GameObject newSkillPointObject = Instantiate(upgradeBarPointPrefab, upgradePointsOrigin);
        newSkillPointObject.transform.localScale = Vector3.one;

        newSkillPointObject.GetComponent<UpgradeBarPoint>().AppearBarPoint();
        newSkillPointObject.GetComponent<UpgradeBarPoint>().SetPointWidth(barPointWidth);
    }

    /// <summary>
    /// Creates one point every skillPointsAppearingDelay seconds until skillPoints points are made.
    /// A value of zero or less creates none.
    /// </summary>
    private IEnumerator FillingBarWithSkillPoints(int skillPoints)
    {
        while(skillPoints > 0)
        {
            CreateSkillPoint();
            skillPoints--;
            yield return new WaitForSeconds(skillPointsAppearingDelay);
        }
    }
}
