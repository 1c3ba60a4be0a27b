/*
 * Shows a super power's level as a row of indicators spawned from a prefab under a container. The
 * first Initialize call creates maxLevel indicators, all inactive. Every call then marks the first
 * min(maxLevel, currentLevel) indicators active.
 */
using UnityEngine;

public class UI_SuperPowersLevelsProgress : MonoBehaviour
{
    [SerializeField]
    private UI_SuperPowerLevel _superPowerLevelPrefab;
    [SerializeField]
    private RectTransform _superPowersLevelsTransform;

    private System.Collections.Generic.List<UI_SuperPowerLevel> _superPowerLevels =
        new System.Collections.Generic.List<UI_SuperPowerLevel>();
    private bool firstInit = true;
    private int _maxLevel;
    private int _level;


    public void Initialize(int maxLevel, int currentLevel)
    {
        _maxLevel = maxLevel;
        _level = currentLevel;

        // Later calls reuse the indicators built on the first call, whose count came from that
        // call's maxLevel.
        if (firstInit)
        {
            firstInit = false;
            InitializeMaxLevel();
        }

        UpdateLevel(_level);
    }

    private void UpdateLevel(int level)
    {
        // Example: maxLevel 5 and currentLevel 3 activate indicators 0 to 2; this loop only ever
        // sets IsActive to true.
        for (int i = 0; i < Mathf.Min(_maxLevel, _level); i++)
        {
            _superPowerLevels[i].IsActive = true;
        }
    }

    private void InitializeMaxLevel()
    {
        for (int i = 0; i < _maxLevel; i++)
        {
            var powerLevel = Instantiate(_superPowerLevelPrefab, _superPowersLevelsTransform);
            powerLevel.IsActive = false;
            _superPowerLevels.Add(powerLevel);
        }
    }
}
