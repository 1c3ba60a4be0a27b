/*
 * Tracks a two-player match as a list of Set objects, with currentSet being the last one added.
 * The constructor opens set 1, OnScoreGain forwards points to the current set, and StartNextSet
 * appends a new set unless the match is finished. The set-ball, match-ball and finish flags, and
 * the set counts, are all computed on demand from the set list and MatchData.SetsToWin.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Match
{
    MatchData matchData;
    Set currentSet;
    List<Set> sets = new List<Set>();
    MatchPlayer[] players = new MatchPlayer[2];

    public Match(MatchData matchData, MatchPlayer player1, MatchPlayer player2)
    {
        this.matchData = matchData;
        players[0] = player1;
        players[1] = player2;
        // When SetsToWin is 1 (Sets of 1 or 2), the first set is already flagged as possibly the
        // last one.
        SetData data = new SetData(1, matchData.InSetScore, matchData.SetsToWin == 1);
        currentSet = new Set(data, LeftPlayer(data.round), RightPlayer(data.round));
        sets.Add(currentSet);
    }

    public void OnScoreGain(CourtSide side) 
    {
        currentSet.OnScoreGain(side);
    }

    public int GetGameSetPlayerScore(CourtSide side)
        => currentSet.PlayerScore(side);

    public int GameSetID => currentSet.GameSetID;
    /// <summary>
    /// It is a match ball either when the current set is flagged last and at set ball, or when the
    /// leader is at set ball having already won SetsToWin - 1 sets.
    /// </summary>
    public bool IsMatchBall => currentSet.IsMatchBall() || MatchBall();

    /// <summary>
    /// Returns false when the current set, flagged last, is itself at match ball.
    /// </summary>
    public bool IsSetBall => !currentSet.IsMatchBall() && currentSet.IsSetBall();

    public bool IsSetFinished => currentSet.IsFinished();

    /// <summary>
    /// Example, best of 3 (SetsToWin 2): after one player wins sets 1 and 2, TopWinnerScore is 2
    /// and the match is finished.
    /// </summary>
    public bool IsMatchFinished => currentSet.IsFinished() && (currentSet.LastRound || TopWinnerScore() >= matchData.SetsToWin);
    public CourtSide GameSetLeaderSide => currentSet.LeaderSide();

    private bool MatchBall() 
    {
        int leaderId = currentSet.LeaderId();
        int leaderScore = currentSet.PlayerScore(leaderId);
        int leaderWins = PlayerSets(leaderId);
        bool setBall = currentSet.IsSetBall();
        // Example, Sets 3: a leader who has won 1 set and is at set ball in set 2 is at match
        // ball.
        return !currentSet.IsFinished() 
            && setBall
            && leaderWins >= matchData.SetsToWin - 1;
    }

    public void StartNextSet() 
    {
        if (IsMatchFinished)
            return;

        // Sets are numbered from 1; the new set is flagged last when its number equals Sets, e.g.
        // set 3 of 3.
        int nthSet = sets.Count + 1;
        SetData data = new SetData(nthSet, matchData.InSetScore, matchData.Sets == nthSet);
        currentSet = new Set(data, LeftPlayer(data.round), RightPlayer(data.round));
        sets.Add(currentSet);
    }

    private int TopWinnerScore() 
    {
        int player1Wins = PlayerSets(players[0]);
        int player2Wins = PlayerSets(players[1]);
        return Mathf.Max( player1Wins, player2Wins );
    }

    /// <summary>
    /// Counts finished sets led by this id; an unfinished set never counts.
    /// </summary>
    public int PlayerSets(int id) 
        => sets.FindAll(x => x.IsFinished() && x.LeaderId() == id).Count;

    public int PlayerSets(CourtSide side)
        => PlayerSets(currentSet.PlayerID(side));   //currSet dont equal null after match init

    private int PlayerSets(MatchPlayer player) 
        => PlayerSets(player.Id);

    /// <summary>
    /// Sides follow player order: the first player is on the left and the second on the right in
    /// every set.
    /// </summary>
    private SetPlayer LeftPlayer(int round) 
        => players[0].AsSetPlayer(CourtSide.Left); 

    private SetPlayer RightPlayer(int round) 
        => players[1].AsSetPlayer(CourtSide.Right);

    /* interfaces old API */
    public int PlayerScore(int playerId)
    {
        // Returns 0 whenever no set exists.
        if (currentSet == null)
            return 0;
        return currentSet.PlayerScore(playerId);
    }
}
