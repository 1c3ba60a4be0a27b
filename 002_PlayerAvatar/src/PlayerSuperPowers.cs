/*
 * Serializable per-player record of super power levels, kept as a list of type–level pairs plus
 * the power currently in use, which defaults to FireBall.
 */
using System.Collections.Generic;
using SuperPowers;
using UnityEngine;

[System.Serializable]
public class PlayerSuperPower
{
    public SuperPower superPowerType;
    public int currentLevel;

    public PlayerSuperPower(SuperPower superPowerType, int currentLevel)
    {
        this.superPowerType = superPowerType;
        this.currentLevel = currentLevel;
    }
}

[System.Serializable]
public class PlayerSuperPowers
{
    [SerializeField]
    private List<PlayerSuperPower> playerSuperPowers = new List<PlayerSuperPower>();
    [SerializeField]
    private SuperPower inUseSuperPower = SuperPower.FireBall;

    public void ResetSuperPower(SuperPower superPowerType)
    {
        // The lookup adds an entry if none exists, and the backward loop then removes every entry
        // of that type. Going from the end keeps RemoveAt from shifting indices not yet visited.
        var playerSuperPower = GetPlayerSuperPower(superPowerType);
        if (playerSuperPower != null)
        {
            for (int i = playerSuperPowers.Count - 1; i >= 0; i--)
            {
                if (playerSuperPowers[i].superPowerType == superPowerType)
                {
                    playerSuperPowers.RemoveAt(i);
                }
            }
        }
    }

    public void ResetAllSuperPowers()
    {
        playerSuperPowers = new List<PlayerSuperPower>();
    }

    /// <summary>
    /// Get-or-create: a type with no entry gets a new level-0 entry appended, so lookups can grow
    /// the list and never return null.
    /// </summary>
    public PlayerSuperPower GetPlayerSuperPower(SuperPower superPowerType)
    {
        var result = playerSuperPowers.Find(x => x.superPowerType == superPowerType);
        if (result == null)
        {
            result = new PlayerSuperPower(superPowerType, 0);
            playerSuperPowers.Add(result);
        }
        return result;
    }

    public List<PlayerSuperPower> GetAllSuperPowers()
    {
        // Returns the stored list itself, so a caller's changes alter this record.
        // ResetAllSuperPowers swaps in a new list that earlier callers no longer see.
        return playerSuperPowers;
    }

    public void SetSuperPowerLevel(SuperPower superPowerType, int level)
    {
        var playerSuperPower = GetPlayerSuperPower(superPowerType);
        if (playerSuperPower != null)
        {
            playerSuperPower.currentLevel = level;
            return;
        }

        playerSuperPowers.Add(new PlayerSuperPower(superPowerType, level));
    }

    public SuperPower GetInUseSuperPower()
    {
        return inUseSuperPower;
    }

    public void SetInUseSuperPower(SuperPower inUseSuperPower)
    {
        this.inUseSuperPower = inUseSuperPower;
    }
}
