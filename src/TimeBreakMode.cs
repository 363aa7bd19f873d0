/*
 * Runs a match split into ModeValue timed periods, such as halves or quarters. OnGameOver closes a
 * period by advancing m_CurrentPeriod, and OnGameStopBreak refills the clock for the next one.
 * IsOver needs both enough finished periods and an expired or golden-goal timer, and the winner
 * checks and MatchResult compare the two scores with Team A as the player.
 */
using UnityEngine;
using System;

[Serializable]
public class TimeBreakMode : GameMode 
{
    /// <summary>
    /// Index of the running period, starting at 0 and raised once per OnGameOver.
    /// </summary>
    public int m_CurrentPeriod = 0;

    public override void OnGameInit()
    {
        base.OnGameInit();
        m_CurrentPeriod = 0;
    }

    public override bool IsOver()
    {
        // && binds before ||, so the timer counts as over once time runs out, or at any time while
        // golden goal is active.
        bool bTimerIsOver = m_GameManager.TimeLeft <= 0 && !m_GameManager.IsGoldenGoal() || m_GameManager.IsGoldenGoal();
        // Over only once ModeValue periods are finished, e.g. ModeValue 2 needs two OnGameOver
        // calls.
        return ( m_CurrentPeriod >= m_GameModeManager.ModeValue && bTimerIsOver ); 
    }

    public override bool IsWinner(Team _Team)
    {
        bool bIsWinner = false;
        // Neither team wins before IsOver, and on equal scores both get false.
        if (IsOver())
        {
            switch (_Team)
            {
                case Team.A:
                    bIsWinner = m_GameManager.ScoreTeamA > m_GameManager.ScoreTeamB;
                    break;
                case Team.B:
                    bIsWinner = m_GameManager.ScoreTeamB > m_GameManager.ScoreTeamA;
                    break;
            }
        }
        return bIsWinner;
    }

    public override void OnGameOver()
    {
        base.OnGameOver();
        m_CurrentPeriod++;
    }

    public override MatchResult MatchResult
    {
        get
        {
            // Judged from Team A's side and not gated on IsOver.
            if (m_GameManager.ScoreTeamA > m_GameManager.ScoreTeamB)
                return global::MatchResult.Success;
            else if (m_GameManager.ScoreTeamB > m_GameManager.ScoreTeamA)
                return global::MatchResult.Defeat;

            return global::MatchResult.Draw;
        }
    }

    public override void OnGameBreak() { }

    public override void OnGameStopBreak()
    {
        m_GameManager.ReloadTime();
    }

    public override int GetCurrentStep()
    {
        return m_CurrentPeriod;
    }

    public override int GetPlayerProgression()
    {
        return m_GameManager.ScoreTeamA;
    }

    public override int GetEnemyProgression()
    {
        return m_GameManager.ScoreTeamB;
    }

    public override string GetCurrentStateText()
    {
        if (m_GameModeManager.ModeValue > 1)
        {
            if (m_GameModeManager.ModeValue == 2)
            {
                // Every period after the first, even past the second, reads as 2ND HALF.
                return (m_CurrentPeriod < 1) ? "1ST HALF" : "2ND HALF";
            }
            else if (m_GameModeManager.ModeValue == 4)
            {
                switch (m_CurrentPeriod)
                {
                    case 0:
                        return "1ST QUARTER";
                    case 1:
                        return "2ND QUARTER";
                    case 2:
                        return "3RD QUARTER";
                    case 3:
                        return "4TH QUARTER";
                }
            }
        }
        // ModeValue 1, 3 or above 4, and a quarter index outside 0 to 3, fall back to the base
        // text.
        return base.GetCurrentStateText();
    }
}
