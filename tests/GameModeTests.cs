/*
 * Checks the cohort-selected game modes: best of three, four quarters, win streak, two halves, and
 * a golden goal after a draw. MatchPlay gives tests StartShortMatch, Score and WaitFor, so parts
 * can be played through the real phases. Other tests skip play and drive the mode directly with
 * OnGameOver, OnTouchDown and OnLoadExtraTime after changing the score or the clock. Those tests
 * read the GameMode once and assert on that same instance throughout.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;
using Xunit;

/// <summary>
/// Play with two shortcuts to reach a match's end quickly: a touchdown (the ball handed to a runner
/// already past the line, the ball's own check scores it) and waiting for a phase.
/// </summary>
public abstract class MatchPlay : Play
{
    protected void Score(Team _Team)
    {
        // The team's first player gets the ball and is put 560 units toward the line it attacks;
        // the 0.1 s wait lets the ball's own check score it.
        Player l_Runner = PlayerManager.Instance.GetPlayersFrom(_Team)[0];
        Ball.Instance.Holder = l_Runner;
        l_Runner.transform.position = new Vector3(0, 0, _Team == Team.A ? 560 : -560);
        Do("wait 0.1");
    }

    protected void WaitFor(GamePhase _Phase)
    {
        // At most 200 waits of 0.1 s; if the phase is never reached, the assert reports the phase
        // actually reached.
        for (int i = 0; i < 200 && FSMManager.Instance.currentPhase != _Phase; i++)
            Do("wait 0.1");
        Assert.Equal(_Phase, FSMManager.Instance.currentPhase);
    }

    /// <summary>
    /// Starts a match whose clock is cut to 2 seconds (a clockless mode keeps its 0).
    /// </summary>
    protected void StartShortMatch(string _Cohort = "")
    {
        Start(_Cohort);
        // Only a positive duration is cut to 2 s, so a mode with GameDuration 0 keeps it.
        if (GameManager.Instance.GameDuration > 0)
            GameManager.Instance.ChangeGameTime(2);
        Do("click Play");
    }
}

public class GameModeTests : MatchPlay
{
    [Theory]
    [InlineData("With_AB12_BestOfThree60s", 2)]
    [InlineData("With_AB11_FourQuarters40s", 4)]
    [InlineData("With_AB13_WinStreak5", 5)]
    public void ModeEndsAfterItsPartsWithABreakBetween(string _Cohort, int _Parts)
    {
        StartShortMatch(_Cohort);
        GameMode l_Mode = GameModeManager.Instance.GameMode;
        List<int> l_KickoffTimes = new List<int>();
        // Records TimeLeft at each KICKOFF, to show that every part after a break restarts on the
        // full GameDuration.
        FSMManager.Instance.onGamePhaseChanged += _Phase => { if (_Phase == GamePhase.KICKOFF) l_KickoffTimes.Add(GameManager.Instance.TimeLeft); };

        // Scores and breaks for each part but the last, whose score ends in SUCCESS; best of three
        // with 2 parts takes one break.
        for (int i = 1; i < _Parts; i++)
        {
            Score(Team.A);
            WaitFor(GamePhase.GAME_MODE_BREAK);
            Assert.Equal(i, l_Mode.GetCurrentStep());
            // Cleared just before Continue, so only the kickoff that Continue starts is checked.
            l_KickoffTimes.Clear();
            Do("click Continue");
            Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);
            Assert.Equal(new[] { GameManager.Instance.GameDuration }, l_KickoffTimes);
        }
        Score(Team.A);
        WaitFor(GamePhase.SUCCESS);
        Assert.True(l_Mode.IsWinner(Team.A));
    }

    [Fact]
    public void DrawGoesToAGoldenGoalAfterTheBreakPanel()
    {
        StartShortMatch();
        WaitFor(GamePhase.OVERTIME);
        Do("click Continue");
        Assert.Equal(GamePhase.KICKOFF, FSMManager.Instance.currentPhase);
        Do("wait 1");
        Assert.True(GameManager.Instance.IsGoldenGoal());
        Assert.Contains("text Overtime: GOLDEN GOAL", Do("screen"));

        Score(Team.A);
        WaitFor(GamePhase.SUCCESS);
    }

    private static void Touchdowns(Team _Team, int _Count)
    {
        // Calls the ball's touchdown handler with a null second argument, adding points without
        // moving any player.
        for (int i = 0; i < _Count; i++)
            Ball.Instance.OnTouchDown(_Team, null);
    }

    [Fact]
    public void BestOfThreeEndsAtTwoWinsAndExtraTimeTakesBackTheDecidingLoss()
    {
        Start("With_AB12_BestOfThree60s");
        Do("click Play");
        BestOfSeriesMode l_Series = (BestOfSeriesMode)GameModeManager.Instance.GameMode;
        // Plays one series match: the score is reset, the touchdowns are added, and OnGameOver
        // then settles that match for the series.
        void Match(int _ScoreA, int _ScoreB)
        {
            GameManager.Instance.ResetScore();
            Touchdowns(Team.A, _ScoreA);
            Touchdowns(Team.B, _ScoreB);
            l_Series.OnGameOver();
        }

        Match(0, 1);
        Match(2, 2); // a draw counts for nobody
        Assert.False(l_Series.IsOver());
        Match(1, 3);
        Assert.True(l_Series.IsOver());
        Assert.True(l_Series.IsWinner(Team.B));
        Assert.False(l_Series.IsWinner(Team.A));
        Assert.Equal(MatchResult.Defeat, GameManager.Instance.MatchResult);
        Assert.Equal(new[] { Team.None, Team.B, Team.B }, l_Series.m_SeriesWon);

        // OnLoadExtraTime clears one of team B's wins, reopening the series so team A's two wins
        // that follow decide it.
        l_Series.OnLoadExtraTime();
        Assert.False(l_Series.IsOver());
        Assert.Equal(new[] { Team.None, Team.None, Team.B }, l_Series.m_SeriesWon);
        Match(1, 0);
        Match(1, 0);
        Assert.True(l_Series.IsWinner(Team.A));
        Assert.Equal(MatchResult.Success, GameManager.Instance.MatchResult);
    }

    [Fact]
    public void TwoHalvesEndAfterTheSecondClockOrAtAGoldenGoal()
    {
        Start("With_AB10_TwoQuarters60s");
        Do("click Play");
        GameMode l_Mode = GameModeManager.Instance.GameMode;
        GameManager l_Game = GameManager.Instance;

        // With the clock at 0, OnGameOver ends the first half; the second OnGameOver with 5 s left
        // must not end the mode until a golden goal or the clock reaches zero.
        l_Game.SetTime(0);
        l_Mode.OnGameOver();
        Assert.False(l_Mode.IsOver()); // one half of two
        l_Mode.OnGameOver();
        l_Game.SetTime(5);
        Assert.False(l_Mode.IsOver()); // the clock still runs
        l_Game.ForceGoldenGoal();
        Assert.True(l_Mode.IsOver());
        Assert.False(l_Mode.IsWinner(Team.A)); // 0 - 0
        Assert.Equal(MatchResult.Draw, l_Game.MatchResult);
        l_Game.SetTime(0);
        Assert.True(l_Mode.IsOver());
    }

    [Fact]
    public void WinStreakStaysWithinZeroAndFiveAndEndsAtFive()
    {
        Start("With_AB13_WinStreak5");
        Do("click Play");
        GameMode l_Mode = GameModeManager.Instance.GameMode;

        // A loss at step 0 stays at 0, six wins stop at 5, and one loss from 5 drops to 4, so the
        // step always stays within 0 to 5.
        l_Mode.OnTouchDown(Team.B);
        Assert.Equal(0, l_Mode.GetCurrentStep());
        GameManager.Instance.GetGameProgress(out int l_Progress, out _);
        Assert.Equal(0, l_Progress);
        for (int i = 0; i < 6; i++)
            l_Mode.OnTouchDown(Team.A);
        Assert.Equal(5, l_Mode.GetCurrentStep());
        Assert.True(l_Mode.IsWinner(Team.A));
        Assert.False(l_Mode.IsWinner(Team.B));
        l_Mode.OnTouchDown(Team.B);
        Assert.Equal(4, l_Mode.GetCurrentStep());
        // GetGameProgress reports the same step as the mode, both at 0 and at 4.
        GameManager.Instance.GetGameProgress(out l_Progress, out _);
        Assert.Equal(4, l_Progress);
        Assert.False(l_Mode.IsOver());
    }
}
