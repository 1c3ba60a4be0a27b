/*
 * Serializable holder for the player's experience points and level, which starts at 1; the setters
 * store values without checks.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerXp 
{
    [SerializeField]
    private int xp;

    [SerializeField]
    private int currentLevel = 1;

    public int GetXp()
    {
        return xp;
    }

    public void SetXp(int xp)
    {
        this.xp = xp;
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
    }
}
