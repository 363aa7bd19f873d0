using System.Collections.Generic;
using Xunit;

public class RankingTests : MatchPlay
{
    [Fact]
    public void WinAddsXPAndRanksUpAndTheBonusVideoAddsItAgain()
    {
        StartShortMatch();
        List<int> l_RankUps = new List<int>();
        RankingManager.Instance.OnRankUp += l_RankUps.Add;

        Score(Team.A);
        WaitFor(GamePhase.SUCCESS);
        Assert.Equal(100, RankingManager.Instance.XP);
        Assert.Equal(new[] { 1 }, l_RankUps); // Rookie needs 100 XP

        Do("click Bonus");
        Assert.Equal(200, RankingManager.Instance.XP);
        Assert.Equal(new[] { 1 }, l_RankUps);
        Assert.DoesNotContain("button Bonus", Do("screen"));
    }
}
