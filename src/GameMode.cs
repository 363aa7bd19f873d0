/*
 * Abstract base for game modes. Subclasses answer progress and winner questions and receive game
 * lifecycle callbacks, while the base supplies empty hooks and a default result. Init must run
 * before any member that reads m_GameManager or m_GameModeManager, since both stay null until it
 * does.
 */
using UnityEngine;

public abstract class GameMode
{
    protected Managers.GameManager         m_GameManager            = null;
    protected GameModeManager              m_GameModeManager        = null;

    public abstract void    OnGameBreak();
    public abstract bool    IsOver();
    public abstract bool    IsWinner(Team _Team);
    public abstract int     GetCurrentStep();
    public abstract int     GetPlayerProgression();
    public abstract int     GetEnemyProgression();

    public virtual void         Init()
    {
        this.m_GameManager = SingletonMB<Managers.GameManager>.Instance;
        this.m_GameModeManager = SingletonMB<GameModeManager>.Instance;
    }

    public virtual MatchResult  MatchResult
    {
        get
        {
            // There is no draw here: anything other than a team A win reports Defeat.
            return (this.IsWinner(Team.A) == true) ? MatchResult.Success : MatchResult.Defeat;
        }
    }

    public virtual void         GetGameProgress(out int _ScoreA, out int _ScoreB)
    {
        // Writes out the raw game scores, which subclasses such as BestOfSeriesMode adjust after
        // calling this. This base version also writes an error log entry each time it runs.
        _ScoreA = this.m_GameManager.ScoreTeamA;
        _ScoreB = this.m_GameManager.ScoreTeamB;
        Debug.LogError("Virtual called");
    }

    public virtual void         OnGameInit()
    {
    }

    public virtual void         OnTouchDown(Team _Team)
    {
    }

    public virtual void         OnGameOver()
    {
    }

    public virtual void         OnGameStopBreak()
    {

    }

    public virtual void         OnLoadExtraTime()
    {

    }

    public virtual string       GetCurrentStateText()
    {
        return string.Empty;
    }
}
