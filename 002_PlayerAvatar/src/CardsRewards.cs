/*
 * Data for level-up card rewards: a ScriptableObject asset lists, per player level, which card
 * type and how many cards are granted; new rewards start at zero.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CardsRewards")]
public class CardsRewards : ScriptableObject
{
    public List<CardsRewardForLevel> rewards;
}

[System.Serializable]
public class CardsRewardForLevel
{
    public int level;
    public CardsReward cardsReward;
}

[System.Serializable]
public class CardsReward
{
    public CardRewardType type;
    public int cardsAmount;

    public CardsReward()
    {
        cardsAmount = 0;
    }
}
