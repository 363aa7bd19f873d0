using Managers;
using Xunit;

public class ExtraTimeTests : MatchPlay
{
    [Fact]
    public void WatchedVideoGivesExtraTimeAndSkippingEndsInFailure()
    {
        StartShortMatch();
        Score(Team.B);
        WaitFor(GamePhase.EXTRATIME);
        int l_KickoffTime = -1;
        FSMManager.Instance.onGamePhaseChanged += _Phase => { if (_Phase == GamePhase.KICKOFF) l_KickoffTime = GameManager.Instance.TimeLeft; };

        Do("click Watch");
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);
        Assert.Equal(10 + 2, l_KickoffTime); // the scene's m_ExtraTimeDuration is 10

        WaitFor(GamePhase.EXTRATIME); // the extra time runs out, still behind
        Do("click Skip");
        Assert.Equal(GamePhase.FAILURE, FSMManager.Instance.currentPhase);
        Assert.Contains("text FailureTitle: DEFEAT", Do("screen"));
    }
}
