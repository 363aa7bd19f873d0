using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Voodoo.LevelViews
{
    /// <summary>
    /// The match HUD (scores, clock, the game mode's step) and the game mode's break panel, which
    /// shows the series with one MatchSerieDot per match or period and starts the next kickoff.
    /// </summary>
    public class ProgressionView : SingletonMB<ProgressionView>
    {
        #region ATTRIBUTES
        [Header("Match HUD")]
        [SerializeField] private GameObject m_HUDPanel = default;
        [SerializeField] private TextMeshProUGUI m_ScoreTeamAText = default;
        [SerializeField] private TextMeshProUGUI m_ScoreTeamBText = default;
        [SerializeField] private TextMeshProUGUI m_TimeText = default;
        [SerializeField] private GameObject m_OvertimeLabel = default;
        [SerializeField] private TextMeshProUGUI m_StateText = default;
        [SerializeField] private TextMeshProUGUI m_DebugText = default;

        [Header("Game mode break")]
        [SerializeField] private GameObject m_BreakPanel = default;
        [SerializeField] private TextMeshProUGUI m_BreakStateText = default;
        [SerializeField] private MatchSerieDot[] m_SerieDots = default;
        [SerializeField] private Button m_BreakContinueButton = default;

        private FSMManager m_FsmManager;
        #endregion

        #region UNITY CALLBACKS
        private void Awake()
        {
            m_FsmManager = FSMManager.Instance;
            m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
            m_BreakContinueButton.onClick.AddListener(OnBreakContinue);
        }
        #endregion

        #region PHASES
        private void OnGamePhaseChanged(GamePhase _GamePhase)
        {
            bool _InMatch = _GamePhase == GamePhase.KICKOFF || _GamePhase == GamePhase.TACKLE
                         || _GamePhase == GamePhase.TOUCHDOWN || _GamePhase == GamePhase.OVERTIME
                         || _GamePhase == GamePhase.ENDTIME;

            m_HUDPanel.SetActive(_InMatch);
            // A draw's golden goal also waits on the break panel before its kickoff.
            bool _IsBreak = _GamePhase == GamePhase.GAME_MODE_BREAK || _GamePhase == GamePhase.OVERTIME;
            m_BreakPanel.SetActive(_IsBreak);

            if (_InMatch)
                m_StateText.text = CurrentStateText();

            if (_IsBreak)
                ShowBreak();
        }

        private string CurrentStateText()
        {
            GameMode _GameMode = GameModeManager.Instance.GameMode;
            return _GameMode != null ? _GameMode.GetCurrentStateText() : string.Empty;
        }
        #endregion

        #region HUD
        public void SetTeamScore(Team _Team, int _Score)
        {
            (_Team == Team.A ? m_ScoreTeamAText : m_ScoreTeamBText).text = _Score.ToString();
        }

        /// <summary>
        /// Shows the clock as minutes:seconds, e.g. 75 gives 1:15; below zero reads 0:00.
        /// </summary>
        public void SetProgression(int _TimeLeft, bool _Overtime)
        {
            int _Time = Mathf.Max(0, _TimeLeft);
            m_TimeText.text = (_Time / 60) + ":" + (_Time % 60).ToString("00");
            m_OvertimeLabel.SetActive(_Overtime);
        }

        public void DisplayDebugInfo(TeamData _TeamData)
        {
            m_DebugText.text = _TeamData.m_TeamName;
        }
        #endregion

        #region BREAK
        /// <summary>
        /// One dot per match or period of the mode (GameModeManager.ModeValue). A best-of series
        /// shows who won each slot; other modes mark the steps done. The last undecided dot holds
        /// the cup.
        /// </summary>
        private void ShowBreak()
        {
            GameMode _GameMode = GameModeManager.Instance.GameMode;
            int _Count = Mathf.Min(GameModeManager.Instance.ModeValue, m_SerieDots.Length);
            int _Step = _GameMode.GetCurrentStep();
            BestOfSeriesMode _Series = _GameMode as BestOfSeriesMode;
            int _Latest = _Step - 1;

            if (_Series != null)
            {
                // Player wins fill the series from the front, enemy wins from the back.
                _Latest = -1;
                if (_Series.m_LastResult == MatchResult.Success)
                    _Latest = _Series.m_PlayerSeries - 1;
                else if (_Series.m_LastResult == MatchResult.Defeat)
                    _Latest = _Series.m_SeriesWon.Length - _Series.m_EnemySeries;
            }

            for (int i = 0; i < m_SerieDots.Length; i++)
            {
                if (i >= _Count)
                {
                    m_SerieDots[i].Hide();
                    continue;
                }

                MatchResult _Result;
                if (_Series != null)
                    _Result = _Series.m_SeriesWon[i] == Team.A ? MatchResult.Success
                            : _Series.m_SeriesWon[i] == Team.B ? MatchResult.Defeat : MatchResult.Draw;
                else
                    _Result = i < _Step ? MatchResult.Success : MatchResult.Draw;

                bool _Cup = (i == _Count - 1) && _Result == MatchResult.Draw;
                m_SerieDots[i].Show(i + 1, _Result, _Cup, i == _Latest);
            }

            m_BreakStateText.text = CurrentStateText();
        }

        private void OnBreakContinue()
        {
            // The golden goal goes on with the same scores and the clock running on.
            if (m_FsmManager.currentPhase != GamePhase.OVERTIME)
                GameModeManager.Instance.GameMode.OnGameStopBreak();
            Managers.GameManager.Instance.LoadKickOff();
        }
        #endregion
    }
}
