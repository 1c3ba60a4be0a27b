using System.Collections.Generic;

/// <summary>
/// One computer opponent: its tuning, its skill levels, and the super power it plays with, picked
/// from the powers it may use.
/// </summary>
public class AIStatistics
{
    private List<PlayerSuperPower> superPowers;

    public AIParameters Parameters { get; private set; }
    public PlayerSkills Skills { get; private set; }
    public PlayerSuperPower SuperPower { get; private set; }

    /// <summary>
    /// id names the bot (the tutorials pass 999); superPowers must not be empty, since one of them
    /// is picked at once.
    /// </summary>
    public AIStatistics(int id, AIParameters parameters, PlayerSkills skills, List<PlayerSuperPower> superPowers)
    {
        Parameters = parameters;
        Skills = skills;
        this.superPowers = superPowers;
        InitializeSuperPower();
    }

    public void InitializeSuperPower()
    {
        SuperPower = superPowers.GetRandom();
    }
}
