using Managers;
using Xunit;

public class ExtraTimeTests : MatchPlay
{
    [Fact]
    public void WatchedVideoGivesExtraTimeAndTheOfferLeftAloneEndsInFailure()
    {
        StartShortMatch();
        Score(Team.B);
        WaitFor(GamePhase.EXTRATIME);
        int l_KickoffTime = -1;
        FSMManager.Instance.onGamePhaseChanged += _Phase => { if (_Phase == GamePhase.KICKOFF) l_KickoffTime = GameManager.Instance.TimeLeft; };

        // A video not watched to the end gives nothing, and the offer no longer times out.
        VoodooSauce.RewardedVideoWatched = false;
        Do("click Watch", "wait 11");
        Assert.Equal(GamePhase.EXTRATIME, FSMManager.Instance.currentPhase);
        Assert.Contains("button Skip", Do("screen"));

        VoodooSauce.RewardedVideoWatched = true;
        Do("click Watch");
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);
        Assert.Equal(10 + 2, l_KickoffTime); // the scene's m_ExtraTimeDuration is 10

        WaitFor(GamePhase.EXTRATIME); // the extra time runs out, still behind
        Do("wait 10.5");
        Assert.Equal(GamePhase.FAILURE, FSMManager.Instance.currentPhase);
        Assert.Contains("text FailureTitle: DEFEAT", Do("screen"));
    }

    [Fact]
    public void WithoutExtraTimeADefeatEndsTheMatch()
    {
        StartShortMatch();
        GameManager.Instance.ExtraTimeActive = false;
        Score(Team.B);
        WaitFor(GamePhase.FAILURE);
    }
}
