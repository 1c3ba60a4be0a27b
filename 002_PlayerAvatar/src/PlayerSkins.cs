/*
 * Serializable record of owned skin ids and the chosen skin; a new instance owns ids 2 and 3 and
 * has 2 chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerSkins
{
    [SerializeField]
    private List<int> _ownedSkins; 
    [SerializeField]
    private int _choosenSkin;
    public int ChoosenSkin => _choosenSkin;

    public bool IsOwned(int id)
    {
        return _ownedSkins.Contains(id);
    }

    public void UnlockSkin(int id)
    {
        // The check keeps each id in the list once.
        if(!IsOwned(id))
            _ownedSkins.Add(id);
    }

    public void SetSkin(int id)
    {
        _choosenSkin= id;
    }

    public PlayerSkins(){
        _ownedSkins = new List<int>(){ 2, 3 };
        _choosenSkin = 2;
    }
}
