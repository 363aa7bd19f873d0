/*
 * Plays a short match to its end for each scorer and checks the analytics printed: both scores,
 * the scoring team's touchdowns, one bump, the ball skin and a won or lost custom event with the
 * score difference.
 */
using UnityEngine;
using Xunit;

public class TrackingTests : MatchPlay
{
    [Theory]
    [InlineData(Team.A, "1", "0", "MatchWon")]
    [InlineData(Team.B, "0", "1", "MatchLost")]
    public void MatchEndSendsItsStatisticsAndResult(Team _Scorer, string _ScoreA, string _ScoreB, string _Result)
    {
        StartShortMatch();
        // The running user runs into a running computer player: a draw, which counts as the user's bump.
        Player l_User = PlayerManager.Instance.GetPlayers()[0];
        Player l_Other = PlayerManager.Instance.GetPlayersFrom(Team.B)[1];
        Do("touch 540 800", "drag 540 1100", "wait 0.3");
        // Placed 25 units along +z, within the 0.2 s wait, so the swiping user meets this running
        // player once.
        l_Other.transform.position = l_User.transform.position + new Vector3(0, 0, 25);
        Do("wait 0.2", "release");
        Score(_Scorer);
        // A Team B goal leads to EXTRATIME, which must be skipped before FAILURE; a Team A goal
        // goes to SUCCESS.
        if (_Scorer == Team.B)
        {
            WaitFor(GamePhase.EXTRATIME);
            Do("click Skip");
        }
        WaitFor(_Scorer == Team.A ? GamePhase.SUCCESS : GamePhase.FAILURE);

        Assert.Contains("[GameAnalytics] DesignEvent game:score = " + _ScoreA, Output);
        Assert.Contains("[GameAnalytics] DesignEvent game:enemyScore = " + _ScoreB, Output);
        Assert.Contains($"[GameAnalytics] DesignEvent team{_Scorer}:touchdowns = 1", Output);
        Assert.Contains("[GameAnalytics] DesignEvent player:bumps = 1", Output);
        Assert.Contains("[GameAnalytics] DesignEvent game:ballSkin = 0", Output);
        Assert.Contains($"TrackCustomEvent {_Result} {{MatchIndex=", Output);
        Assert.Contains($"HumanScore={_ScoreA}, IAScore={_ScoreB}, ScoreDiff=1}}", Output);
    }
}
