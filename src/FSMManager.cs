/*
 * Holds the current game phase and is where phases change. Each change updates the ad SDK and
 * tracking, stores the phase, then notifies subscribers. Start sets the first phase, MAIN_MENU.
 */
using UnityEngine;

public class FSMManager : SingletonMB<FSMManager>
{
    private GamePhase           m_CurrentPhase;
    public GamePhase            currentPhase                { get { return m_CurrentPhase; } }
    public delegate void        OnGamePhaseChanged(GamePhase _GamePhase);
    public event OnGamePhaseChanged onGamePhaseChanged;

    private void Awake() 
    {
        Application.targetFrameRate     = 60;
    }

    private void Start()
    {
        ChangePhase(GamePhase.MAIN_MENU);
    }

    public void ChangePhase(GamePhase _GamePhase)
    {
        // Cross promotion is visible only on the main menu.
        if (_GamePhase == GamePhase.MAIN_MENU)
            VoodooSauce.ShowCrossPromo();
        else
            VoodooSauce.HideCrossPromo();

        switch (_GamePhase)
        {
            case GamePhase.GAME:
                VoodooSauce.OnGameStarted();
                break;
            case GamePhase.SUCCESS:
                // Both outcomes report Team A's score.
                VoodooSauce.OnGameFinished(true, SingletonMB<Managers.GameManager>.Instance.ScoreTeamA);
                SingletonMB<TrackingManager>.Instance.TrackMatchResult("MatchWon");
                break;

            case GamePhase.FAILURE:
                VoodooSauce.OnGameFinished(false, SingletonMB<Managers.GameManager>.Instance.ScoreTeamA);
                SingletonMB<TrackingManager>.Instance.TrackMatchResult("MatchLost");
                break;
        }

        // Stored before notifying, so handlers reading currentPhase see the new phase.
        m_CurrentPhase = _GamePhase;
        if (onGamePhaseChanged != null)
        {
            onGamePhaseChanged(_GamePhase);
        }

        // GAME is transient. It recurses into KICKOFF right after its handlers run, so subscribers
        // get GAME then KICKOFF, and the stored phase ends as KICKOFF.
        if(m_CurrentPhase == GamePhase.GAME)
            ChangePhase(GamePhase.KICKOFF);
    }
}
