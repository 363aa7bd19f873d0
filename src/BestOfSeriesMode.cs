/*
 * Runs a best-of-N series on top of single games. ModeValue sets N, and a side takes the series
 * once it reaches N/2+1 game wins; with integer division, both 5 and 4 give 3. OnGameInit sizes
 * the state, OnGameOver reads the final GameManager scores and records each decided game, and
 * OnGameStopBreak resets score and clock between games. m_SeriesWon is a track of N slots filled
 * from both ends: player wins from index 0 upward, enemy wins from the last index downward. Draws
 * leave both counters unchanged, so the step does not advance.
 */
using UnityEngine;

public class BestOfSeriesMode : GameMode
{
    public int          m_PlayerSeries = 0;
    public int          m_EnemySeries = 0;
    /// <summary>
    /// One slot per game; see OnGameOver for which end each team writes to.
    /// </summary>
    public Team[]       m_SeriesWon  = null;
    public MatchResult  m_LastResult;
    /// <summary>
    /// Game wins needed to take the series. It stays 0 until OnGameInit, and while it is 0 IsOver
    /// already reports true.
    /// </summary>
    private int         m_GamesToWin = 0;

    public override bool        IsOver()
    {
        return (this.m_PlayerSeries >= this.m_GamesToWin || this.m_EnemySeries >= this.m_GamesToWin);
    }

    public override bool        IsWinner(Team _Team)
    {
        switch (_Team)
        {
            case Team.A:
                return (this.m_PlayerSeries >= this.m_GamesToWin);
            case Team.B:
                return (this.m_EnemySeries >= this.m_GamesToWin);
        }
        // Any team other than A or B never counts as a winner.
        return false;
    }

    public override string      GetCurrentStateText()
    {
        // Single-game modes (ModeValue 1 or less) fall through to the base text, and so do steps
        // past the fifth.
        if (this.m_GameModeManager.ModeValue > 1)
        {
            switch (this.GetCurrentStep())
            {
                case 0:
                    return "1ST MATCH";

                case 1:
                    return "2ND MATCH";

                case 2:
                    return "3RD MATCH";

                case 3:
                    return "4TH MATCH";

                case 4:
                    return "5TH MATCH";
            }
        }
        return base.GetCurrentStateText();
    }

    public override void        OnGameOver()
    {
        base.OnGameOver();
        // A positive value means team A won this game, a negative one team B, and zero a draw.
        int _ScoreDifferenceAfterGame = this.m_GameManager.ScoreTeamA - this.m_GameManager.ScoreTeamB;

        if (_ScoreDifferenceAfterGame > 0)
        {
            // Player wins fill from the front: the first goes to index 0, the second to 1.
            this.m_SeriesWon[this.m_PlayerSeries] = Team.A;
            this.m_PlayerSeries++;
            this.m_LastResult = MatchResult.Success;
        }
        else if (_ScoreDifferenceAfterGame < 0)
        {
            // Enemy wins fill from the back: with 5 slots the first goes to index 4, the second to
            // 3.
            this.m_SeriesWon[this.m_SeriesWon.Length - (this.m_EnemySeries + 1)] = Team.B;
            this.m_EnemySeries++;
            this.m_LastResult = MatchResult.Defeat;
        }
        else
        {
            this.m_LastResult = MatchResult.Draw;
        }
    }

    public override void        OnLoadExtraTime()
    {
        // Takes back one enemy game win, recomputes the target with the same formula as
        // OnGameInit, and clears slot m_GamesToWin-1; with ModeValue 5 that is index 2.
        this.m_EnemySeries--;
        this.m_GamesToWin = this.m_GameModeManager.ModeValue / 2 + 1;
        this.m_SeriesWon[this.m_GamesToWin - 1] = Team.None;
        base.OnLoadExtraTime();
    }

    public override void        OnGameInit()
    {
        base.OnGameInit();
        this.m_GamesToWin = (this.m_GameModeManager.ModeValue / 2) + 1;
        // Every slot starts as Team.None, and OnGameOver later writes into it from both ends.
        this.m_SeriesWon = new Team[this.m_GameModeManager.ModeValue];
        for (int i = 0; i < this.m_SeriesWon.Length; ++i)
        {
            this.m_SeriesWon[i] = Team.None;
        }
    }

    public override void        OnGameBreak()
    {

    }

    public override void        OnGameStopBreak()
    {
        // Clears the game score before the next game, so the difference in OnGameOver reflects
        // only that game.
        this.m_GameManager.ResetScore();
        this.m_GameManager.ReloadTime();
    }

    public override int         GetCurrentStep()
    {
        // Counts decided games only, so draws do not move the label in GetCurrentStateText.
        return (this.m_PlayerSeries + this.m_EnemySeries);
    }

    public override int         GetPlayerProgression()
    {
        return (this.m_PlayerSeries);
    }

    public override int         GetEnemyProgression()
    {
        return (this.m_EnemySeries);
    }

    public MatchResult          GetLastResult()
    {
        return this.m_LastResult;
    }

    public override void        GetGameProgress(out int _ScoreA, out int _ScoreB)
    {
        base.GetGameProgress(out _ScoreA, out _ScoreB);
        // Series wins are added on top of the raw game scores from the base call.
        _ScoreA += this.m_PlayerSeries;
        _ScoreB += this.m_EnemySeries;
    }
}
