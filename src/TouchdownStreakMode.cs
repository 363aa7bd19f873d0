/*
 * Plays a series of golden-goal matches in which each touchdown moves a streak up for Team A or
 * down for Team B. The series is won once the streak reaches ModeValue. OnGameInit and
 * OnGameStopBreak both reset the score, zero the clock and force golden goal before a match.
 * OnTouchDown also keeps the previous streak, the highest streak and the last result for later
 * reads.
 */
using UnityEngine;
using System;

[Serializable]
public class TouchdownStreakMode : GameMode
{
    public bool LastGameWasLost { get; private set; }
    public int m_LastStreak = 0;
    /// <summary>
    /// Highest streak reached; Team B touchdowns never lower it.
    /// </summary>
    public int m_MostAdvancedStep = 0;
    public int m_CurrentStreak = 0;
    public MatchResult m_LastResult;

    public override bool IsOver()
    {
        // The clamp in OnTouchDown caps the streak at ModeValue, so this holds only at equality.
        return (m_CurrentStreak >= m_GameModeManager.ModeValue);
    }

    public override bool IsWinner(Team _Team)
    {
        // Only Team A can win this mode.
        return _Team == Team.A && IsOver();
    }

    public override void OnGameInit()
    {
        base.OnGameInit();

        m_CurrentStreak = 0;
        m_LastStreak = 0;
        m_MostAdvancedStep = 0;
        m_GameManager.ResetScore();
        m_GameManager.SetTime(0);
        m_GameManager.ForceGoldenGoal();
    }

    public override void OnTouchDown(Team _Team)
    {
        LastGameWasLost = _Team == Team.B;
        m_LastResult = (_Team == Team.A) ? MatchResult.Success : MatchResult.Defeat;
        // Saved before the update, so GetLastStep gives the streak before this touchdown.
        m_LastStreak = m_CurrentStreak;
        // Clamped to 0..ModeValue: with ModeValue 3, a Team B touchdown at 0 stays 0, and a Team A
        // touchdown at 3 stays 3.
        m_CurrentStreak = Mathf.Clamp(m_CurrentStreak + ((_Team == Team.A) ? +1 : -1), 0, m_GameModeManager.ModeValue);
        if (m_MostAdvancedStep < m_CurrentStreak)
        {
            m_MostAdvancedStep = m_CurrentStreak;
        }

        base.OnTouchDown(_Team);
    }

    public int GetLastStep()
    {
        return m_LastStreak;
    }

    public int GetMostAdvancedStep()
    {
        return m_MostAdvancedStep;
    }

    public override void OnGameBreak()
    {
        
    }

    public override string GetCurrentStateText()
    {
        if (m_GameModeManager.ModeValue > 1)
        {
            // A streak of 5 or more falls back to the base text.
            switch (m_CurrentStreak)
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
    public override void OnGameStopBreak()
    {
        m_GameManager.ResetScore();
        m_GameManager.SetTime(0);
        m_GameManager.ForceGoldenGoal();
    }

    public override int GetCurrentStep()
    {
        return m_CurrentStreak;
    }

    public override int GetPlayerProgression()
    {
        return m_GameManager.ScoreTeamA;
    }

    public override int GetEnemyProgression()
    {
        return m_GameManager.ScoreTeamB;
    }

    public MatchResult GetLastResult()
    {
        return m_LastResult;
    }

	public override void GetGameProgress(out int _ScoreA, out int _ScoreB)
    {
        // The streak already counts the last touchdown: from 2, a win gives 3 and a loss gives 1.
        _ScoreA = GetCurrentStep();
        // Team B's progress is always 0 here.
        _ScoreB = 0;
    }
}
