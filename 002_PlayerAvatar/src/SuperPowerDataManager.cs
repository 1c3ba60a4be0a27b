/*
 * A singleton that loads the super power asset in Awake and maps each SuperPower enum value to its
 * data list. Awake also builds, once, a list of every power except None ordered by unlock level.
 * GetSuperPowersByUnlockLevel returns that list, and GetSuperPowersOnLevel filters it to one exact
 * unlock level. Every lookup reads the loaded asset, so Awake must run before any method is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SuperPowerDataManager : Singleton<SuperPowerDataManager>
{
    private SuperPowersDataScriptableObject superPowersDataScriptableObject;

    private List<SuperPowers.SuperPower> sortedSuperPowersByUnlockLevel;

    private void Awake()
    {
        // Resources.Load returns null when no asset of this type exists under this name in a
        // Resources folder. In that case the first lookup during sorting throws.
        superPowersDataScriptableObject = Resources.Load<SuperPowersDataScriptableObject>("SuperPowersData");

        SortSuperPowersByUnlockLevel();
    }

    private void SortSuperPowersByUnlockLevel()
    {
        SuperPowers.SuperPower[] superPowerTypes = (SuperPowers.SuperPower[])Enum.GetValues(typeof(SuperPowers.SuperPower));

        List<Tuple<SuperPowers.SuperPower, int>> superPowerTuples = new List<Tuple<SuperPowers.SuperPower, int>>();

        for (int i = 0; i < superPowerTypes.Length; i++)
        {
            // None has no data list, so it is left out.
            if (superPowerTypes[i] == SuperPowers.SuperPower.None)
            {
                continue;
            }

            // A value without a case in the switch yields null here, and GetUnlockLevel then
            // throws.
            ISuperPowerDataList superPowersDataList = GetBaseSuperPowerList(superPowerTypes[i]);
            Tuple<SuperPowers.SuperPower, int> tuple = new Tuple<SuperPowers.SuperPower, int>(superPowerTypes[i], superPowersDataList.GetUnlockLevel());
            superPowerTuples.Add(tuple);
        }

        // OrderBy is stable, so powers with equal unlock levels keep the order of Enum.GetValues,
        // which is sorted by underlying value. For unlock levels 3, 0 and 0, the two level-0
        // powers come first in enum order, followed by the level-3 power.
        superPowerTuples = superPowerTuples.OrderBy(x => x.Item2).ToList();

        sortedSuperPowersByUnlockLevel = new List<SuperPowers.SuperPower>();

        for (int i = 0; i < superPowerTuples.Count; i++)
        {
            sortedSuperPowersByUnlockLevel.Add(superPowerTuples[i].Item1);
        }
    }

    public SuperPowersDataScriptableObject GetSuperPowersDataScriptableObject()
    {
        return superPowersDataScriptableObject;
    }

    public ISuperPowerDataList GetBaseSuperPowerList(SuperPowers.SuperPower superPowerType)
    {
        switch (superPowerType)
        {
            case SuperPowers.SuperPower.FireBall:
                {
                    return GetSuperPowersDataScriptableObject().fireballData;
                }

            case SuperPowers.SuperPower.FakeBalls:
                {
                    return GetSuperPowersDataScriptableObject().fakeBallsData;
                }

            case SuperPowers.SuperPower.VanishingBall:
                {
                    return GetSuperPowersDataScriptableObject().vanishingBallData;
                }

            case SuperPowers.SuperPower.SlowerOpponentMovement:
                {
                    return GetSuperPowersDataScriptableObject().slowerOpponentMovementData;
                }

            case SuperPowers.SuperPower.RockThrow:
                {
                    return GetSuperPowersDataScriptableObject().rockThrowData;
                }

            case SuperPowers.SuperPower.DisableOpponentPower:
                {
                    return GetSuperPowersDataScriptableObject().disableOpponentPowerData;
                }

            case SuperPowers.SuperPower.AdditionalBall:
                {
                    return GetSuperPowersDataScriptableObject().additionalBallData;
                }

            case SuperPowers.SuperPower.RestoreStamina:
                {
                    return GetSuperPowersDataScriptableObject().restoreStaminaData;
                }

            case SuperPowers.SuperPower.FasterMovement:
                {
                    return GetSuperPowersDataScriptableObject().fasterMovementData;
                }

            case SuperPowers.SuperPower.InstantBlock:
                {
                    return GetSuperPowersDataScriptableObject().instantBlockData;
                }
        }

        // Reached for None or for any value that has no case above.
        return null;
    }

    public List<SuperPowers.SuperPower> GetSuperPowersByUnlockLevel()
    {
        // Returns the stored list itself, so a caller that changes it changes later results too.
        return sortedSuperPowersByUnlockLevel;
    }

    public List<SuperPowers.SuperPower> GetSuperPowersOnLevel(int level)
    {
        List<SuperPowers.SuperPower> superPowers = new List<SuperPowers.SuperPower>();

        List<SuperPowers.SuperPower> powersForStage = GetSuperPowersByUnlockLevel();

        for (int i = 0; i < powersForStage.Count; i++)
        {
            // The match is exact, so a power that unlocks at 2 is not listed for level 3.
            if (GetBaseSuperPowerList(powersForStage[i]).GetUnlockLevel() == level)
            {
                superPowers.Add(powersForStage[i]);
            }
        }

        return superPowers;
    }
}
