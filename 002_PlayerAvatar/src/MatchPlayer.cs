/*
 * A player's id and score across the match. AsSetPlayer creates a new SetPlayer with the same id
 * on the given side, with its score at zero.
 */
using UnityEngine;

public class MatchPlayer
{
    private int _id;
    private int _score;
    public int Score { get { return _score; } set { _score = value; } }
    public int Id { get { return _id; } private set { _id = value; } }

    public MatchPlayer(int id) 
    {
        Id = id;
        Score = 0;
    }

    public SetPlayer AsSetPlayer(CourtSide side) 
    {
        return new SetPlayer(Id, side);
    }
}
