/*
 * Abstract MonoBehaviour for views that display coin and gem amounts; UI_CurrencyButton implements
 * it.
 */
using UnityEngine;

[System.Serializable]
public abstract class ICurrencyButtonView : MonoBehaviour
{
    public abstract void UpdateCoins(int value);

    public abstract void UpdateGems(int value);
}
