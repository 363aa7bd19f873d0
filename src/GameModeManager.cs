/*
 * Chooses the match rules at startup. Awake builds one mode object per type and sets a TIME_BREAK
 * default. Start then reads the player's test cohort to pick the mode, its value and the match
 * time, and initializes the chosen mode. GameMode exposes the mode that is current.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Execution order 120 makes Awake and Start run after scripts at the default order 0.
/// </summary>
[DefaultExecutionOrder(120)]
public class GameModeManager : SingletonMB<GameModeManager>
{
    public EGameMode CurrentModeType { get; set; }
    public int ModeValue { get; private set; }
    public GameMode GameMode
    {
        get
        {
            // Returns null before Awake fills the map, or for a type with no entry.
            return (m_GameModes != null && m_GameModes.ContainsKey(CurrentModeType)) ? m_GameModes[CurrentModeType] : null;
        }
    }

    private Managers.GameManager                    m_GameManager;
    private Dictionary<EGameMode, GameMode>         m_GameModes;

    private void Awake()
    {
        m_GameManager       = SingletonMB<Managers.GameManager>.Instance;
        CurrentModeType     = EGameMode.TIME_BREAK;
        ModeValue           = 0;

        m_GameModes         = new Dictionary<EGameMode, GameMode>()
        {
            { EGameMode.BEST_OF_SERIE,      new BestOfSeriesMode() },
            { EGameMode.TIME_BREAK,         new TimeBreakMode() },
            { EGameMode.TOUCHDOWN_STREAK,   new TouchdownStreakMode() }
        };
    }

    void Start()
    {
        // A cohort matching none of these cases keeps the Awake defaults, TIME_BREAK with
        // ModeValue 0, and leaves the match time unchanged.
        switch (VoodooSauce.GetPlayerCohort())
        {
            case "With_AB12_BestOfThree60s":
                CurrentModeType = EGameMode.BEST_OF_SERIE;
                ModeValue       = 3;
                m_GameManager.ChangeGameTime(60, 90);
                break;

            case "With_AB11_FourQuarters40s":
                CurrentModeType = EGameMode.TIME_BREAK;
                ModeValue       = 4;
                m_GameManager.ChangeGameTime(40, 60);
                break;

            case "With_AB10_TwoQuarters60s":
                CurrentModeType = EGameMode.TIME_BREAK;
                ModeValue       = 2;
                m_GameManager.ChangeGameTime(60, 90);
                break;

            case "With_AB13_WinStreak5":
                CurrentModeType = EGameMode.TOUCHDOWN_STREAK;
                ModeValue       = 5;
                m_GameManager.ChangeGameTime(0);
                break;
        }
        // Init runs once, after the cohort choice, on whichever mode is then current.
        m_GameModes[CurrentModeType].Init();
    }
}
