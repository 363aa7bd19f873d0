/*
 * Runs a single match: it counts match time, keeps both teams' scores and moves the game through
 * its phases by calling the FSM manager. Every phase change comes back through OnGamePhaseChange,
 * which starts the repeating countdown tick on KICKOFF and stops it on any other phase. Touchdowns
 * from the ball raise a score and lead either to a delayed kickoff or, once overtime is on, to a
 * golden-goal finish. When time runs out, the game mode decides whether the match ends. GameOver
 * then picks extra time, overtime or the results, which LoadGameOver reports through the
 * OnGameOver event.
 */
using UnityEngine;
using UnityEngine.Events;
using Voodoo.LevelViews;
using Random = UnityEngine.Random;

namespace Managers
{
    public class GameManager : SingletonMB<GameManager>
    {
        #region ATTRIBUTES

        #region SERIALIZED ATTRIBUTES
        [SerializeField] private bool m_OverTimeActive = true;
        [SerializeField] private bool m_ExtraTimeActive = true;
        [SerializeField] private int m_RealDuration = default;
        [SerializeField] private int m_GameDuration = default;
        [SerializeField] private int m_ExtraTimeDuration = default;
        [SerializeField] private int m_ScoreTeamA = default;
        [SerializeField] private int m_ScoreTeamB = default;
        #endregion

        #region PRIVATE ATTRIBUTES
        /// <summary>
        /// Game seconds elapsed, so TimeLeft is m_GameDuration minus this. SetTime works it out
        /// backwards from a wanted time left, and in overtime each tick lowers it.
        /// </summary>
        private int m_CountDown = default;
        private ProgressionView m_ProgressionView = default;
        private Ball m_Ball = default;
        private PlayerManager m_PlayerManager = default;
        private FSMManager m_FsmManager = default;
        private UserInfo m_UserInfo = default;
        private CurrencyView m_CurrencyView = default;
        private GameModeManager m_GameModeManager = default;
        private ActionDelayManager m_ActionDelayer = default;

        /// <summary>
        /// Golden-goal mode: while it is set, ticks run the shown time back up, the timer never
        /// ends the match, and a touchdown goes to OvertimeGoal.
        /// </summary>
        private bool m_IsOverTime = default;
        private bool m_IsExtraTime = default;
        private bool m_Playing = default;

        /// <summary>
        /// Real seconds between countdown ticks, so one game second lasts this long; with the 60
        /// real / 90 game default it is about 0.67.
        /// </summary>
        private float m_FakeSecondMultiplier = default;
        #endregion

        #region GETTERS/SETTERS
        /// <summary>
        /// The game mode's result wins when a game mode is set; otherwise the raw scores decide,
        /// e.g. 2 to 3 gives Defeat and 2 to 2 gives Draw.
        /// </summary>
        public MatchResult MatchResult
        { 
            get 
            {
                if (m_GameModeManager != null && m_GameModeManager.GameMode != null)
                    return m_GameModeManager.GameMode.MatchResult;

                if (m_ScoreTeamA < m_ScoreTeamB) return MatchResult.Defeat;
                else if (m_ScoreTeamA > m_ScoreTeamB) return MatchResult.Success;
                else return MatchResult.Draw; 
            } 
        }
        public int TimeLeft { get { return m_GameDuration - m_CountDown; } }

        public bool OverTimeActive { get { return m_OverTimeActive; } set { m_OverTimeActive = value; } }

        public bool ExtraTimeActive { get { return m_ExtraTimeActive; } set { m_ExtraTimeActive = value; } }

        public int ScoreTeamA { get { return m_ScoreTeamA; } }
        public int ScoreTeamB { get { return m_ScoreTeamB; } }

        public int GameDuration { get { return m_GameDuration; } }
        public float FakeSecondMultiplier { get { return m_FakeSecondMultiplier; } }
        #endregion
        #endregion

        #region Unity Callbacks

        /// <summary>
        /// These start as empty delegates so they can be invoked without a null check.
        /// </summary>
        public UnityAction OnGameOverCountDown = () => { };
        public UnityAction<GamePhase> OnGameOver = (GamePhase _Gamephase) => { };
        public UnityAction OnGameStart = () => { };

        /// <summary>
        /// Takes every collaborator from its singleton, so each must already exist when this runs;
        /// then it shows the saved currency and subscribes to touchdowns and phase changes.
        /// </summary>
        private void Awake()
        {
            m_ScoreTeamA = 0;
            m_ScoreTeamB = 0;

            m_ProgressionView = ProgressionView.Instance;
            m_ActionDelayer = ActionDelayManager.Instance;
            m_FsmManager = FSMManager.Instance;
            m_Ball = Ball.Instance;
            m_PlayerManager = PlayerManager.Instance;
            m_UserInfo = UserInfo.Instance;
            m_CurrencyView = CurrencyView.Instance;
            m_GameModeManager = GameModeManager.Instance;

            m_CurrencyView.SetCurrency(m_UserInfo.Currency);
            m_Ball.OnTouchDown += OnTouchDown;
            m_FsmManager.onGamePhaseChanged += OnGamePhaseChange;
        }

        private void Start()
        {
            // By default a match lasts 90 game seconds played out over 60 real seconds; the cohort
            // checks below can replace both values before the first kickoff.
            m_RealDuration = 60;
            m_GameDuration = 90;

            if (VoodooSauce.GetPlayerCohort() == "With_AB7_GameSession90s")
            {
                m_RealDuration = 90;
                m_GameDuration = 120;
            }
            
            if (VoodooSauce.GetPlayerCohort() == "With_AB16_ControlV4")
            {
                m_RealDuration = 120;
                m_GameDuration = 120;
            }
        }
        #endregion

        #region COUNTDOWN
        private void SetCountDownTo(bool _IsOn)
        {
            if (_IsOn)
            {
                // Real seconds per game second, e.g. 60 / 90 = 0.667 s per tick. A zero real
                // duration would give a zero interval, so it falls back to one tick per second.
                m_FakeSecondMultiplier = (float)m_RealDuration / m_GameDuration;
                if (Mathf.Approximately(m_RealDuration, 0) || float.IsNaN(m_FakeSecondMultiplier))
                {
                    m_FakeSecondMultiplier = 1;
                }

                // The zero delay makes the first tick fire at once.
                this.InvokeRepeating("CountDown", 0, m_FakeSecondMultiplier);
            }
            else
                CancelInvoke("CountDown");
        }

        #region STATE
        private void OnGamePhaseChange(GamePhase _Gamephase)
        {
            // Only KICKOFF keeps the clock running; any other phase, such as TOUCHDOWN or ENDTIME,
            // stops it until the next kickoff.
            SetCountDownTo(_Gamephase == GamePhase.KICKOFF);

            switch (_Gamephase)
            {
                case GamePhase.KICKOFF:
                    m_PlayerManager.Reset();
                    m_PlayerManager.AllowPlayersMovement();
                    m_Playing = true;
                    break;
                case GamePhase.GAME:
                    m_GameModeManager.GameMode.OnGameInit();
                    break;
                case GamePhase.SUCCESS:
                case GamePhase.FAILURE:
                    // One more match is counted each time a results phase is entered.
                    m_UserInfo.NbMatchPlayed++;
                    break;
            }
        }

        #endregion

        #region ON TOUCHDOWN
        private void OnTouchDown(Team _ScoringTeam, Player _Player)
        {
            // The score is raised before the game mode hears of the touchdown, and the view gets
            // the new total.
            m_ProgressionView.SetTeamScore(_ScoringTeam, ScoreTouchDown(_ScoringTeam));
            m_GameModeManager.GameMode.OnTouchDown(_ScoringTeam);
            TransitionTo(GamePhase.TOUCHDOWN);
        }

        private int ScoreTouchDown(Team _ScoringTeam)
        {
            if (_ScoringTeam == Team.A)
            {
                m_ScoreTeamA++;
                return m_ScoreTeamA;
            }
            else
            {
                m_ScoreTeamB++;
                return m_ScoreTeamB;
            }
        }
        #endregion

        #region ON TIME PASSED
        private void CountDown()
        {
            // In normal time elapsed seconds count up, so TimeLeft falls; in overtime they count
            // down, so the shown time rises.
            m_CountDown += m_IsOverTime ? -1 : 1;
            m_ProgressionView.SetProgression(TimeLeft,m_IsOverTime);

            // Once TimerEnd clears m_Playing, later ticks cannot fire the end again, and overtime
            // never ends by time.
            if (TimeLeft <= 0 && m_Playing == true && m_IsOverTime == false)
            {
                TimerEnd();
            }
        }

        public bool IsGoldenGoal()
        {
            return m_IsOverTime;
        }
        #region TIME UP
        /// <summary>
        /// Lets the game mode react first and then asks it whether the match is finished. If so,
        /// GameOver settles the result; otherwise a 2 s end-of-time pause leads to the game mode's
        /// break.
        /// </summary>
        public void TimerEnd()
        {
            m_Playing = false;

            m_GameModeManager.GameMode.OnGameOver();
            
            if (m_GameModeManager.GameMode.IsOver())
            {
                GameOver();
            }
            else
            {
                m_FsmManager.ChangePhase(GamePhase.ENDTIME);
                m_ActionDelayer.DelayAction(2, () => TransitionTo(GamePhase.GAME_MODE_BREAK), true);
            }               
        }
        #endregion
        /// <summary>
        /// Only sets the flag: the clock keeps ticking, now upward, and the phase stays as it is.
        /// </summary>
        public void ForceGoldenGoal()
        {
            m_IsOverTime = true;
        }
        #endregion

        #region OVERTIME GOAL
        /// <summary>
        /// Handles a goal in golden-goal mode. Entering TOUCHDOWN stops the clock through
        /// OnGamePhaseChange; then the match either ends after 3 s or moves to the game mode's
        /// break.
        /// </summary>
        public void OvertimeGoal()
        {
            m_Playing = false;

            m_FsmManager.ChangePhase(GamePhase.TOUCHDOWN);
            if (m_GameModeManager.GameMode.IsOver())
                m_ActionDelayer.DelayAction(3, GameOver, true);
            else
                TransitionTo(GamePhase.GAME_MODE_BREAK);
        }
        #endregion
        #endregion

        #region GAME OVER
        public void GameOver()
        {
            // Extra time follows only a defeat and a golden-goal overtime only a draw, each only
            // when enabled; otherwise the results load.
            switch (MatchResult)
            {
                case MatchResult.Defeat when ExtraTimeActive:
                    TransitionTo(GamePhase.EXTRATIME);
                    break;

                case MatchResult.Draw when OverTimeActive:
                    TransitionTo(GamePhase.OVERTIME);
                    break;

                default:
                    Debug.LogWarning("GAME OVER | Overtime : " + m_IsOverTime);
                    // After overtime the results load at once; after normal time the ENDTIME phase
                    // is shown for 2 s first.
                    if (m_IsOverTime)
                        LoadGameOver();
                    else
                    {
                        m_FsmManager.ChangePhase(GamePhase.ENDTIME);
                        m_ActionDelayer.DelayAction(2, LoadGameOver, true);
                    }
                    break;
            }
        }
        #endregion

        #region TRANSITION
        /// <summary>
        /// Maps a wanted phase to the steps and delays around it; phases not listed here do
        /// nothing.
        /// </summary>
        private void TransitionTo(GamePhase _Phase)
        {
            switch (_Phase)
            {
                case GamePhase.OVERTIME:
                    CancelInvoke("CountDown");
                    // Set before the phase change, so handlers of OVERTIME already see golden-goal
                    // mode.
                    m_IsOverTime = true;
                    m_FsmManager.ChangePhase(GamePhase.OVERTIME);
                    break;

                case GamePhase.EXTRATIME:
                    // ENDTIME shows for 2 s before EXTRATIME starts.
                    m_FsmManager.ChangePhase(GamePhase.ENDTIME);
                    m_ActionDelayer.DelayAction(2, () => m_FsmManager.ChangePhase(GamePhase.EXTRATIME), true);
                    break;

                case GamePhase.TOUCHDOWN:
                    // In golden-goal mode the first touchdown decides the match, so no kickoff
                    // follows.
                    if (m_IsOverTime)
                        OvertimeGoal();
                    else
                    {
                        m_FsmManager.ChangePhase(GamePhase.TOUCHDOWN);
                        m_ActionDelayer.DelayAction(3, LoadKickOff, true);
                    }
                    break;

                case GamePhase.GAME_MODE_BREAK:
                    m_GameModeManager.GameMode.OnGameBreak();
                    m_FsmManager.ChangePhase(GamePhase.GAME_MODE_BREAK);
                    break;
            }
        }
        #endregion

        #region EXTRA TIME
        /// <summary>
        /// Starts an extra period with the score kept: time left becomes m_ExtraTimeDuration + 2,
        /// e.g. 30 gives 32. Cancelling the tick before KICKOFF means the kickoff starts one new
        /// repeating tick, not a second one alongside the old.
        /// </summary>
        public void LoadExtraTime()
        {
            m_IsExtraTime = true;
            m_GameModeManager.GameMode.OnLoadExtraTime();
            SetTime(m_ExtraTimeDuration + 2);
            CancelInvoke("CountDown");
            m_FsmManager.ChangePhase(GamePhase.KICKOFF);
        }

        #region TIME
        public void ReloadTime()
        {
            SetTime(m_GameDuration);
        }

        /// <summary>
        /// Turns a wanted time left into elapsed seconds, e.g. game 90 and time 32 give m_CountDown
        /// 58. It also leaves golden-goal mode and resets the ball and the players.
        /// </summary>
        public void SetTime(int _Time)
        {
            m_CountDown = m_GameDuration - _Time;
            m_IsOverTime = false;
            m_Ball.Reset();
            m_PlayerManager.Reset();
        }      
        #endregion
        #endregion

        #region KICKOFF
        /// <summary>
        /// The KICKOFF phase change then restarts the clock through OnGamePhaseChange.
        /// </summary>
        public void LoadKickOff()
        {
            m_Ball.Reset();
            m_PlayerManager.Reset();
            m_FsmManager.ChangePhase(GamePhase.KICKOFF);
        }
        #endregion

        #region GAME OVER
        public void LoadGameOver()
        {
            Debug.Log("LOAD GAME OVER | Overtime : " + m_IsOverTime);
            m_Ball.Holder = null;
            // Only a strict lead for team A counts as success; a draw that reaches here gives
            // FAILURE.
            GamePhase gamePhase = m_ScoreTeamA > m_ScoreTeamB ? GamePhase.SUCCESS : GamePhase.FAILURE;
            m_FsmManager.ChangePhase(gamePhase);
            
            // XP is refreshed with the same phase before the OnGameOver listeners are told.
            RankingManager.Instance.RefreshXP(gamePhase);
            OnGameOver.Invoke(gamePhase);
        }
        #endregion

        #region CURRENCY
        /// <summary>
        /// Stores the new total on the user info first, then shows it.
        /// </summary>
        public void AddCurrency(int _Value)
        {
            m_UserInfo.Currency += _Value;
            m_CurrencyView.SetCurrency(m_UserInfo.Currency);
        }
        #endregion

        #region TOOL
        /// <summary>
        /// Equal real and game times give one tick per real second.
        /// </summary>
        public void ChangeGameTime(int _RealTime)
        {
            ChangeGameTime(_RealTime, _RealTime);
        }

        /// <summary>
        /// These are read only when the next KICKOFF starts the clock, so a countdown already
        /// running keeps its old interval.
        /// </summary>
        public void ChangeGameTime(int _RealTime, int _GameTime)
        {
            m_RealDuration = _RealTime;
            m_GameDuration = _GameTime;
        }

        /// <summary>
        /// Clears only this manager's counters and the score view; the game mode's own progress is
        /// left untouched.
        /// </summary>
        public void ResetScore()
        {
            m_ScoreTeamA = 0;
            m_ScoreTeamB = 0;
            m_ProgressionView.SetTeamScore(Team.A, 0);
            m_ProgressionView.SetTeamScore(Team.B, 0);
        }   
        
        /// <summary>
        /// Reads the game mode's progress, not this manager's score fields.
        /// </summary>
        public void GetGameProgress(out int _ScoreA, out int _ScoreB)
        {
            m_GameModeManager.GameMode.GetGameProgress(out _ScoreA, out _ScoreB);
        }
        #endregion
    }
}
