using Xunit;

public class TrackingTests : MatchPlay
{
    [Theory]
    [InlineData(Team.A, "1", "0", "MatchWon")]
    [InlineData(Team.B, "0", "1", "MatchLost")]
    public void MatchEndSendsItsStatisticsAndResult(Team _Scorer, string _ScoreA, string _ScoreB, string _Result)
    {
        StartShortMatch();
        Score(_Scorer);
        if (_Scorer == Team.B)
        {
            WaitFor(GamePhase.EXTRATIME);
            Do("click Skip");
        }
        WaitFor(_Scorer == Team.A ? GamePhase.SUCCESS : GamePhase.FAILURE);

        Assert.Contains("[GameAnalytics] DesignEvent game:score = " + _ScoreA, Output);
        Assert.Contains("[GameAnalytics] DesignEvent game:enemyScore = " + _ScoreB, Output);
        Assert.Contains($"[GameAnalytics] DesignEvent team{_Scorer}:touchdowns = 1", Output);
        Assert.Contains("[GameAnalytics] DesignEvent player:bumps = 0", Output);
        Assert.Contains("[GameAnalytics] DesignEvent game:ballSkin = 0", Output);
        Assert.Contains($"TrackCustomEvent {_Result} {{MatchIndex=", Output);
        Assert.Contains($"HumanScore={_ScoreA}, IAScore={_ScoreB}, ScoreDiff=1}}", Output);
    }
}
