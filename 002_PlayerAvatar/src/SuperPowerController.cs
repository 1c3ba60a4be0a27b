/*
 * Runs one player's super powers. Initialize sets the player, power type and level and subscribes
 * to activation requests. A request from this player, when the player reports ready and the locker
 * is unlocked, makes a power through SuperPowersFactory, stores it and raises
 * OnSuperPowerActivated. Update advances timed powers each frame and drops expired ones, and
 * DisposeSuperPowers disposes and clears all that remain.
 */
using System.Collections.Generic;
using PlayerAvatar;
using SuperPowers;
using UnityEngine;

public class SuperPowerController : MonoBehaviour
{
    private Lockers.Locker _powersLocker = new Lockers.Locker();
    
    private Player _player;
    private ISuperPowerActivator _superPowerActivator;

    [SerializeField]
    private SuperPower powerType;
    private int _powerLevel;

    private List<ISuperPower> _activePowers = new List<ISuperPower>();
    /// <summary>
    /// Expired powers are gathered here and removed after the loop, since removing from
    /// _activePowers inside its foreach would throw.
    /// </summary>
    private List<ISuperPower> _expiredPowers = new List<ISuperPower>();

    public Lockers.Locker PowersLocker
    {
        get { return _powersLocker; }
        protected set { _powersLocker = value; }
    }

    public SuperPower PowerType
    {
        get { return powerType; }
        set { powerType = value; }
    }

    public int PowerLevel
    {
        get { return _powerLevel; }
        set { _powerLevel = value; }
    }

    public float Cooldown
    {
        get
        {
            // The cooldown is read afresh on each access for the current type and level, so
            // changing either one changes the cooldown.
            return Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(PowerType).GetLevel(PowerLevel).cooldownTime;  
        }
    }

    public void Initialize(Player player, SuperPower power, int level)
    {
        _player = player;
        PowerType = power;
        PowerLevel = level;

        PlayerObservers.SuperPowerActivateRequest.Register(OnSuperPowerUsed);
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach(var activePower in _activePowers)
        {
            if(activePower is ITimedSuperPower)
            {
                (activePower as ITimedSuperPower).Update(deltaTime);
            }
            // A power without a timer is still dropped once its Expired flag is set.
            if(activePower.Expired)
            {
                _expiredPowers.Add(activePower);
            }
        }
        if(_expiredPowers.Count > 0)
        {
            foreach(var expiredPower in _expiredPowers)
            {
                _activePowers.Remove(expiredPower);
            }
            _expiredPowers.Clear();
        }
    }

    public void OnSuperPowerUsed(Player player)
    {
        if (player == _player && _player.IsSuperPowerReady && PowersLocker.UnLocked)
        {
            AddSuperPower(SuperPowersFactory.CreateSuperPower(PowerType, PowerLevel, _player));
            // Raised after the power is stored, so listeners already see it as active.
            PlayerObservers.OnSuperPowerActivated.Rise(_player);
        }
    }

    public void AddSuperPower(ISuperPower superPower)
    {
        _activePowers.Add(superPower);
    }

    public void DisposeSuperPowers()
    {
        foreach(var activePower in _activePowers)
        {
            activePower.Dispose();
        }
        _activePowers.Clear();
    }

    private void OnDestroy()
    {
        PlayerObservers.SuperPowerActivateRequest.Unregister(OnSuperPowerUsed);
    }
}
