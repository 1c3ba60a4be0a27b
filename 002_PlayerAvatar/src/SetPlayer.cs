/*
 * A player's id, court side and running score within one set; only Score can change after
 * construction, and it starts at zero.
 */
using UnityEngine;

public class SetPlayer
{
    private int _id;
    private CourtSide _courtSide;
    private int _score;
    public int Id { get { return _id; } private set { _id = value; } }
    public CourtSide CourtSide { get { return _courtSide; } private set { _courtSide = value; } }
    /// <summary>
    /// The setter is public so Set.OnScoreGain can increment it.
    /// </summary>
    public int Score { get { return _score; } set { _score = value; } }

    public SetPlayer(int id, CourtSide coutrSide)
    {
        Id = id;
        CourtSide = coutrSide;
    }
}
