/*
 * Chooses the AI opponent's team data from an easy or a hard list. The first choice places the
 * player's rank proportionally along the list. Later choices move one step up or down, going by
 * the game mode's current score difference and by which team scored last. Each touchdown from the
 * ball records its scoring team for that decision, and the chosen team is also shown in the
 * progression view's debug info.
 */
using System.Linq;
using UnityEngine;
using Voodoo.LevelViews;

public enum IAProgress { Easier = -1, Same = 0, Harder = 1}

public class TeamGenerator : MonoBehaviour
{
    [SerializeField] private int m_PlayerRank = default;
    [SerializeField] private int m_ChampionRank = default;
    [SerializeField] private int ScoreA = default;
    [SerializeField] private int ScoreB = default;

    private Team m_LastTouchdownScorer = default;
    private Ball m_Ball = default;
    private Managers.GameManager m_GameManager = default;
    private RankingManager m_RankingManager = default;

    private PlayerData[] m_PlayerDatas = default;

    [SerializeField] private TeamData[] m_OpponentTeamsEasy = default;
    [SerializeField] private TeamData[] m_OpponentTeamsHard = default;
    [SerializeField] private TeamData m_CurrentOpponent = default;
    [SerializeField] private int m_CurrentOpponentIndex = default;

    #region Setup
    void Awake()
    {
        m_PlayerDatas = Resources.LoadAll("IA/PlayerDatas", typeof(PlayerData)).Cast<PlayerData>().ToArray();
        m_GameManager = Managers.GameManager.Instance;
        m_RankingManager = RankingManager.Instance;
        m_Ball = Ball.Instance;
        // The player's rank index and the top rank index together scale the first opponent index.
        m_PlayerRank = m_RankingManager.Rank(m_RankingManager.XP).Rank;
        m_ChampionRank = m_RankingManager.m_RankData.m_Ranks.Length - 1;
        m_Ball.OnTouchDown += OnTouchDown;
    }
    #endregion

    private void OnTouchDown(Team _Team, Player _Scorer) => m_LastTouchdownScorer = _Team;

    public TeamData DefineTeam(bool _IsEasy)
    {
        TeamData[] opponentTab = _IsEasy ? m_OpponentTeamsEasy : m_OpponentTeamsHard;
        // Refreshes ScoreA and ScoreB, which DefineIAProgress reads.
        m_GameManager.GetGameProgress(out ScoreA, out ScoreB);
        
        if (m_CurrentOpponent == null)
        {
            // Maps the rank's position onto the list, e.g. rank 5 of top rank 10 with 8 teams
            // gives floor(40 / 10) = 4; the top rank gives the list length, which the clamp below
            // pulls back.
            m_CurrentOpponentIndex = Mathf.FloorToInt(((float)m_PlayerRank * opponentTab.Length) / m_ChampionRank);
        }

        else
            switch (DefineIAProgress(1))
            {
                case IAProgress.Easier:
                    m_CurrentOpponentIndex -= 1;
                    break;

                case IAProgress.Harder:
                    m_CurrentOpponentIndex += 1;
                    break;
            }

        // A step past either end stays on the first or last team.
        m_CurrentOpponentIndex = Mathf.Clamp(m_CurrentOpponentIndex, 0, opponentTab.Length - 1);
        m_CurrentOpponent = opponentTab[m_CurrentOpponentIndex];

        ProgressionView.Instance.DisplayDebugInfo(m_CurrentOpponent);
        return opponentTab[m_CurrentOpponentIndex];
    }  

    /// <summary>
    /// Aims for team A leading by exactly the target. Above it, the AI gets harder unless team B
    /// scored last; below it, easier unless team A scored last; on target, easier only after a team
    /// B touchdown. E.g. target 1 and a score of 3 to 1, with team A scoring last, gives Harder.
    /// </summary>
    public IAProgress DefineIAProgress(int _ScoreDifTargeted)
    {
        int currentScoreDiff = ScoreA - ScoreB;

        if (currentScoreDiff > _ScoreDifTargeted)
        {
            if (m_LastTouchdownScorer == Team.B)
                return IAProgress.Same;


            else
                return IAProgress.Harder;
        }

        if (currentScoreDiff < _ScoreDifTargeted)
        {
            if (m_LastTouchdownScorer == Team.A)
                return IAProgress.Same;
            
            else
                return IAProgress.Easier;
        }

        if (m_LastTouchdownScorer == Team.B)
            return IAProgress.Easier;
        
        else
            return IAProgress.Same;
    }
}
