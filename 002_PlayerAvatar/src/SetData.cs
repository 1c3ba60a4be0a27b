/*
 * Per-set settings: the set's number, the score that finishes it, and whether it may be the
 * match's last set.
 */
using UnityEngine;

public struct SetData
{
    public int round;
    public int roundScore;
    public bool possibleLastRound;

    public SetData(int round, int roundScore, bool possibleLast) 
    {
        this.round = round;
        this.roundScore = roundScore;
        possibleLastRound = possibleLast;
    }

    /// <summary>
    /// Alias for roundScore, read by Set.
    /// </summary>
    public int FinishScore => roundScore;
}
