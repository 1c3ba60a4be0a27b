/*
 * Base for a player's AI states: it keeps the player given to the constructor and the AIParameters
 * passed in later. A subclass ends its state by setting forceStateExit, which the default
 * OnStateUpdate returns.
 */
using UnityEngine;
using PlayerAvatar;

public abstract class AIStateImplementation : AIState
{
    PlayerAvatar.Player player;

    private AIParameters aiParameters;
    protected AIState forceStateExit;

    protected Player Player
    {
        get
        {
            return this.player;
        }
    }
    protected AIParameters AIParameters
    {
        get
        {
            return aiParameters;
        }
        set
        {
            aiParameters = value;
        }
    }

    public AIStateImplementation(Player player)
    {
        this.player = player;
    }

    /// <summary>
    /// Returns null until a subclass assigns forceStateExit; AirAttackAIState sets it from a hit
    /// callback and calls this at the end of its own update.
    /// </summary>
    public virtual AIState OnStateUpdate()
    {
        return this.forceStateExit;
    }
    public abstract void OnStateEnter();
    public abstract void OnStateExit();

    public abstract void CheckStateTransitConditions();
    public abstract AIStateType StateType();

    public virtual void PassAIParameters(AIParameters parameters)
    {
        this.AIParameters = parameters;
    }
}
