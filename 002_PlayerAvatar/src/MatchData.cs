/*
 * Match settings fixed at construction: the number of sets and the score that finishes a set.
 */
using UnityEngine;

public class MatchData
{
    int _sets;
    int _inSetScore;

    public MatchData(int sets, int inSetScore)
    {
        Sets = sets;
        InSetScore = inSetScore;
    }

    public int InSetScore 
    { 
        get { return _inSetScore; } 
        private set { _inSetScore = value; } 
    }

    public int Sets
    { 
        get { return _sets; } 
        private set { _sets = value; } 
    } 

    /// <summary>
    /// The sets needed to win are half of Sets rounded up: 3 sets need 2, 4 need 2, 5 need 3.
    /// </summary>
    public int SetsToWin => Mathf.CeilToInt ((float)Sets / 2);
}
