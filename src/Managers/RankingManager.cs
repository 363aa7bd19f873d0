using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps the user's XP and turns it into a rank of m_RankData: each rank needs its own XP on top
/// of the ranks before it; XP past the last rank counts champion levels of the last rank's XP.
/// </summary>
public class RankingManager : SingletonMB<RankingManager>
{
    #region ATTRIBUTES
    private const string c_XPPrefKey = "xp";

    /// <summary>
    /// Assigned in the inspector, read by TeamGenerator in its Awake.
    /// </summary>
    public RankData m_RankData;

    [SerializeField] private int m_WinXP = 100;
    [SerializeField] private int m_LossXP = 30;

    private static PersistentVariable<int> s_PersistentXP;

    /// <summary>
    /// Raised with the new rank index when RefreshXP moves the user to a higher rank.
    /// </summary>
    public UnityAction<int> OnRankUp = delegate { };

    /// <summary>
    /// Created on first use, so XP can be read from any Awake.
    /// </summary>
    private static PersistentVariable<int> PersistentXP
    {
        get
        {
            if (s_PersistentXP == null)
            {
                s_PersistentXP = new PersistentVariable<int>(c_XPPrefKey, 0);
            }
            return s_PersistentXP;
        }
    }

    public int XP { get { return PersistentXP.Value; } }
    #endregion

    #region RANK
    /// <summary>
    /// Example with ranks needing 100 then 200 XP: 150 XP is rank 1 with Xp 50 of XpToReach 200.
    /// </summary>
    public RankingInfo Rank(int _XP)
    {
        RankData.Rank[] _Ranks = m_RankData.m_Ranks;
        int _Rank = 0;
        int _Left = Mathf.Max(0, _XP);

        while (_Rank < _Ranks.Length - 1 && _Left >= _Ranks[_Rank].m_XpToReach)
        {
            _Left -= _Ranks[_Rank].m_XpToReach;
            _Rank++;
        }

        RankData.Rank _Info = _Ranks[_Rank];
        int _ChampionLevel = 0;
        if (_Rank == _Ranks.Length - 1 && _Info.m_XpToReach > 0)
        {
            // The last rank repeats: every full XpToReach adds a champion level.
            _ChampionLevel = _Left / _Info.m_XpToReach;
            _Left -= _ChampionLevel * _Info.m_XpToReach;
        }

        return new RankingInfo
        {
            RankName        = _Info.m_Name,
            Rank            = _Rank,
            ChampionLevel   = _ChampionLevel,
            Xp              = _Left,
            XpToReach       = _Info.m_XpToReach,
            SpriteRank      = _Info.m_Sprite,
            RankColor       = _Info.m_Color
        };
    }

    /// <summary>
    /// SUCCESS earns m_WinXP, any other phase m_LossXP.
    /// </summary>
    public void RefreshXP(GamePhase _GamePhase)
    {
        int _OldRank = Rank(XP).Rank;
        PersistentXP.Value += (_GamePhase == GamePhase.SUCCESS) ? m_WinXP : m_LossXP;
        int _NewRank = Rank(XP).Rank;

        if (_NewRank > _OldRank)
        {
            OnRankUp(_NewRank);
        }
    }
    #endregion
}
