/*
 * Drives one scoring cycle through input commands. The human player is dragged onto a loose ball
 * near team B's line and carries it into a touchdown. After release, the match returns to kickoff
 * with the ball and the player back at fixed spots. The asserts read the phase from FSMManager and
 * the score from GameManager, and check both the Output log and the text the screen command
 * returns.
 */
using System.Linq;
using Managers;
using UnityEngine;
using Xunit;

public class BallTests : Play
{
    [Fact]
    public void RunnerPicksUpTheLooseBallAndScoresPastTheLine()
    {
        Start();
        Do("click Play");
        Player l_User = PlayerManager.Instance.GetPlayers().Single(x => x.PlayerType == PlayerType.Human);

        // The user near team B's line, the loose ball a few steps ahead of it.
        l_User.transform.position = new Vector3(0, 0, 430);
        Ball.Instance.transform.position = new Vector3(0, 5, 470);
        // The touch and downward drag run the user onto the ball; by the 0.6 s mark he holds it
        // but has not yet crossed the line.
        Do("touch 540 800", "drag 540 1100", "wait 0.6");
        Assert.Same(l_User, Ball.Instance.Holder);
        Assert.Equal(MoveState.BallHolder, l_User.State);
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);

        Do("wait 1");
        Assert.Equal(GamePhase.TOUCHDOWN, FSMManager.Instance.currentPhase);
        Assert.Equal(1, GameManager.Instance.ScoreTeamA);
        Assert.Contains("TOUCHDOWN !", Output);
        Assert.Contains("text ScoreA: 1", Do("screen"));

        Do("release");
        // Polls at most 100 times at 0.05 s, so a touchdown that never ends fails on the next
        // assert instead of looping forever.
        for (int i = 0; i < 100 && FSMManager.Instance.currentPhase == GamePhase.TOUCHDOWN; i++)
            Do("wait 0.05");
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);
        Assert.Null(Ball.Instance.Holder);
        Assert.Equal(new Vector3(0, 5, 0), Ball.Instance.transform.position);
        Assert.Equal(new Vector3(0, 0, -60), l_User.transform.position);
    }
}
