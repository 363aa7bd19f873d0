/*
 * Follows ranking XP through a short match: a win gives 100 XP and one rank-up, the bonus button
 * repeats the win's XP only once the rewarded video counts as watched, and a loss after skipped
 * extra time adds 30 (200 to 230).
 */
using System.Collections.Generic;
using Managers;
using Xunit;

public class RankingTests : MatchPlay
{
    [Fact]
    public void WinAndLossAddTheirXPAndTheWatchedBonusVideoAddsItAgain()
    {
        StartShortMatch();
        List<int> l_RankUps = new List<int>();
        RankingManager.Instance.OnRankUp += l_RankUps.Add;

        Score(Team.A);
        WaitFor(GamePhase.SUCCESS);
        Assert.Equal(100, RankingManager.Instance.XP);
        Assert.Equal(new[] { 1 }, l_RankUps); // Rookie needs 100 XP

        // Unwatched, the click must leave XP at 100 and keep the button shown; the watched click
        // then doubles 100 to 200 without a second rank-up and removes the button.
        VoodooSauce.RewardedVideoWatched = false;
        Do("click Bonus");
        Assert.Equal(100, RankingManager.Instance.XP);
        Assert.Contains("button Bonus", Do("screen"));

        VoodooSauce.RewardedVideoWatched = true;
        Do("click Bonus");
        Assert.Equal(200, RankingManager.Instance.XP);
        Assert.Equal(new[] { 1 }, l_RankUps);
        Assert.DoesNotContain("button Bonus", Do("screen"));

        Do("click Continue", "wait 0.1");
        GameManager.Instance.ChangeGameTime(2);
        Do("click Play");
        Score(Team.B);
        WaitFor(GamePhase.EXTRATIME);
        Do("click Skip");
        Assert.Equal(230, RankingManager.Instance.XP);
    }
}
