/*
 * Per-level data for one super power: level data, minimum, maximum and unlock levels, sprites,
 * translated texts, and parameter rows for a current-versus-next level pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SuperPowers;

public interface ISuperPowerDataList
{
    BaseSuperPowerData GetLevel(int level);

    int GetMinLevel();
    int GetMaxLevel();

    int GetUnlockLevel();

    Sprite GetIcon();
    Sprite GetPreviewImage();

    string GetTranslatedSuperPowerName();
    string GetTranslatedSuperPowerDescription();
    string GetTranslatedCooldownTimeTag();

    List<Tuple<string, float, float, string>> GetParams(int currentLevel, int nextLevel);
}
