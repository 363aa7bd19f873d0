using System.Linq;
using Managers;
using UnityEngine;
using Xunit;

public class MatchTests : Play
{
    [Fact]
    public void ClockEndsTheMatchOnTheScoreAndContinueReturnsToTheMenu()
    {
        Start();

        // Won: team A scores, the clock runs out, SUCCESS; Continue shows an ad and reloads.
        PlayAndScore(Team.A);
        Assert.Equal(GamePhase.SUCCESS, FSMManager.Instance.currentPhase);
        Assert.Contains("text SuccessTitle: VICTORY", Do("screen"));
        Assert.Contains("OnGameFinished levelComplete=True score=1", Output);

        Do("click Continue", "wait 0.1");
        Assert.Contains("ShowInterstitial closed", Output);
        Assert.Equal(GamePhase.MAIN_MENU, FSMManager.Instance.currentPhase);
        Assert.Contains("button Play", Do("screen"));

        // Lost: team B scores; the extra time offer is declined, FAILURE.
        PlayAndScore(Team.B);
        Assert.Equal(GamePhase.EXTRATIME, FSMManager.Instance.currentPhase);
        Do("click Skip");
        Assert.Equal(GamePhase.FAILURE, FSMManager.Instance.currentPhase);
        Assert.Contains("text FailureTitle: DEFEAT", Do("screen"));
        Assert.Contains("OnGameFinished levelComplete=False score=0", Output);
    }

    /// <summary>
    /// Plays a 3 s match in which _Team's first player is put, holding the ball, just short of the
    /// line it attacks, then lets the clock run out.
    /// </summary>
    private void PlayAndScore(Team _Team)
    {
        GameManager.Instance.ChangeGameTime(3);
        Do("click Play");
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);

        Player l_Scorer = PlayerManager.Instance.GetPlayersFrom(_Team).First();
        Ball.Instance.Holder = l_Scorer;
        l_Scorer.State = MoveState.BallHolder;
        l_Scorer.transform.position = new Vector3(0, 0, _Team == Team.A ? 495 : -495);
        Do("wait 0.1");
        Assert.Equal(GamePhase.TOUCHDOWN, FSMManager.Instance.currentPhase);

        Do("wait 8");
        Assert.Equal(0, GameManager.Instance.TimeLeft);
    }
}
