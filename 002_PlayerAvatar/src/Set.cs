/*
 * Scores one set between two SetPlayers and derives its state from their scores alone. A set is
 * finished once a player has reached FinishScore with at least a two-point lead. It is at set ball
 * when it is not finished, someone has at least FinishScore - 1, and the scores differ.
 */
using UnityEngine;
using System.Linq;

public class Set 
{
    SetData setData;
    public bool LastRound => setData.possibleLastRound;
    public int GameSetID => setData.round;
    SetPlayer[] players = new SetPlayer[2];

    public Set(SetData setData, SetPlayer firstPlayer, SetPlayer secondPlayer)
    {
        this.setData = setData;
        players[0] = firstPlayer;
        players[1] = secondPlayer;
    }

    public int PlayerID(CourtSide side) => players.First(x => x.CourtSide == side).Id;
    public int PlayerScore(CourtSide side) => players.First(x => x.CourtSide == side).Score;
    public int PlayerScore(int id) => players.First(x => x.Id == id).Score;

    public bool IsFinished() 
    {
        // With FinishScore 11: 11-9 is finished, 11-10 is not, and 12-10 is.
        bool lead2 = Mathf.Abs(players[0].Score - players[1].Score) >= 2;
        return (players[0].Score >= setData.FinishScore || players[1].Score >= setData.FinishScore)
        && lead2;
    }

    public bool IsSetBall() 
    {
        // With FinishScore 11: 10-9 is set ball and 10-10 is not.
        bool lead1 = Mathf.Abs(players[0].Score - players[1].Score) >= 1;
        int finishScoreLessByOne = setData.FinishScore - 1;
        bool setBallScore = players[0].Score >= finishScoreLessByOne || players[1].Score >= finishScoreLessByOne;
        return !IsFinished()
        && setBallScore 
        && lead1;
    }

    public bool IsMatchBall() => LastRound && IsSetBall();

    public void OnScoreGain(CourtSide side) 
    {
        // First throws if no player is on that side.
        players.First(x => x.CourtSide == side).Score++;
    }

    private SetPlayer GetLeader() 
    {
        // On a tie, the second player counts as the leader.
        if (players[0].Score <= players[1].Score)
            return players[1];
        return players[0];
    }

    public CourtSide LeaderSide() => GetLeader().CourtSide;
    public int LeaderId() => GetLeader().Id;
}
