/*
 * Initialized with a player, then announces super power activation through a subject.
 */
using Observable;
using UnityEngine;

public interface ISuperPowerActivator
{
    Subject OnSuperPowerActivated {get;}
    void Initialize(PlayerAvatar.Player player);
}
