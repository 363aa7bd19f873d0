/*
 * Collects per-match gameplay statistics and reports them as GameAnalytics design events. Awake
 * subscribes to phase changes and ball events. The GAME phase resets the counters and hooks each
 * player's move-system events, Update adds up possession time while a match runs, and SUCCESS or
 * FAILURE unhooks the players and sends the totals. Counters live in three TrackedFootballEntity
 * records, one for the human player and one per team, and GetTeam picks the team record.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using Managers;

public class GATracker : SingletonMB<GATracker>
{
    #region Publics and serialized fields

    /// <summary>
    /// Adds up the seconds with no holder during play; InitTrackingData does not reset it.
    /// </summary>
    [SerializeField] private float m_BallOnCenter;
    /// <summary>
    /// Replaced by fresh instances at every GAME phase, so values set in the inspector do not carry
    /// into a match.
    /// </summary>
    [SerializeField] private TrackedFootballEntity m_PlayerTracking;
    [SerializeField] private TrackedFootballEntity m_TeamATracking;
    [SerializeField] private TrackedFootballEntity m_TeamBTracking;

    #endregion

    #region Privates

    private GameManager m_GameManager;
    private PlayerManager m_PlayerManager;
    private Ball m_Ball;
    private InventoryManager m_Inventory;

    private List<Player> m_TrackedPlayers;
    private bool m_Playing;

    #endregion

    #region Lifespan methods

    private void Awake()
    {
        m_Inventory = InventoryManager.Instance;
        m_GameManager = GameManager.Instance;
        m_PlayerManager = PlayerManager.Instance;
        m_Ball = Ball.Instance;
        m_Playing = false;
        // These subscriptions happen in Awake, so the manager and ball singletons must already
        // exist when this object wakes.
        FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        m_Ball.OnTouchDown += OnTouchDown;
        m_Ball.OnBallHolderChange += OnBallHolderChange;
    }

    #endregion

    #region Events and delegates

    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        switch (_GamePhase)
        {
            // The counters are reset before the players are hooked, so events from the new match
            // land in fresh records.
            case GamePhase.GAME:
                InitTrackingData();
                m_TrackedPlayers = m_PlayerManager.GetPlayers();
                TrackPlayers();
                break;
            case GamePhase.OVERTIME:
                GameAnalytics.NewDesignEvent("game:goldenGoal");
                break;
            case GamePhase.FAILURE:
                // UntrackPlayers relies on m_TrackedPlayers having been set by an earlier GAME
                // phase; until then the list is null.
                UntrackPlayers();
                SendMatchStatistics();
                break;
            case GamePhase.SUCCESS:
                UntrackPlayers();
                SendMatchStatistics();
                break;
        }
    }

    #endregion

    #region Player delegates' bindings

    private void TrackPlayers()
    {
        m_Playing = true;
        for (int i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall += OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy += OnBumpEnemy;
        }
    }

    private void UntrackPlayers()
    {
        m_Playing = false;
        for (int i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall -= OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy -= OnBumpEnemy;
        }
    }

    private void Update()
    {
        if (!m_Playing)
            return;
        // Possession time goes to the holder's team, and also to the player record when the holder
        // is human.
        if (m_Ball.Holder != null)
        {
            GetTeam(m_Ball.Holder.Team).m_BallPossessionTime += Time.deltaTime;
            if (m_Ball.Holder.PlayerType == PlayerType.Human)
            {
                m_PlayerTracking.m_BallPossessionTime += Time.deltaTime;
            }
        }
        else
            m_BallOnCenter += Time.deltaTime;
    }

    private void OnBumpEnemy(Player _Player)
    {
        GetTeam(_Player.Team).m_Bumps++;
        if (_Player.PlayerType == PlayerType.Human)
        {
            m_PlayerTracking.m_Bumps++;
        }
    }

    private void OnInterceptBall(Player _Player)
    {
        GetTeam(_Player.Team).m_Interceptions++;
        if (_Player.PlayerType == PlayerType.Human)
        {
            m_PlayerTracking.m_Interceptions++;
        }
    }

    /// <summary>
    /// Counts a lost ball for the previous holder on every change where there was one, whoever the
    /// new holder is.
    /// </summary>
    private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        if (_LastHolder != null)
        {
            GetTeam(_LastHolder.Team).m_LostBalls++;
            if (_LastHolder.PlayerType == PlayerType.Human)
            {
                m_PlayerTracking.m_LostBalls++;
            }
        }
    }

    private void OnTouchDown(Team _Team, Player _Player)
    {
        // The team is credited even when no scoring player is given.
        GetTeam(_Team).m_Touchdowns++;
        if (_Player != null)
        {
            if (_Player.PlayerType == PlayerType.Human)
            {
                m_PlayerTracking.m_Touchdowns++;
            }
        }
    }
    #endregion

    #region Tracking logic
    private void InitTrackingData()
    {
        m_PlayerTracking = new TrackedFootballEntity();
        m_TeamATracking = new TrackedFootballEntity();
        m_TeamBTracking = new TrackedFootballEntity();
    }
    private void SendMatchStatistics()
    {
        GameAnalytics.NewDesignEvent("game:score", m_GameManager.ScoreTeamA);
        GameAnalytics.NewDesignEvent("game:enemyScore", m_GameManager.ScoreTeamB);

        // The denominator is both teams' possession, so each percent is a share of the whole: team
        // A at 30 s and team B at 10 s give 75 and 25, and 12 s held by the human gives 30.
        float possession = m_TeamATracking.m_BallPossessionTime + m_TeamBTracking.m_BallPossessionTime;
        SendTrackedStatistics(m_PlayerTracking, "player", possession);
        SendTrackedStatistics(m_TeamATracking, "teamA", possession);
        SendTrackedStatistics(m_TeamBTracking, "teamB", possession);

        GameAnalytics.NewDesignEvent("game:ballSkin", m_Inventory.GetBallSkin().m_SkinID);
        GameAnalytics.NewDesignEvent("game:color", m_Inventory.GetEquippedID(ShopView.EShopCategory.COLOR));
        GameAnalytics.NewDesignEvent("game:celebration", (int)m_Inventory.GetCelebration().m_CelebrationAnim);
    }
    /// <summary>
    /// Sends each counter under _Name plus a suffix, such as "teamA:bumps"; when nobody held the
    /// ball the possession percent is 0/0, which is NaN.
    /// </summary>
    private void SendTrackedStatistics(TrackedFootballEntity _Entity, string _Name, float _PossessionTime)
    {
        GameAnalytics.NewDesignEvent(_Name + ":bumps", _Entity.m_Bumps);
        GameAnalytics.NewDesignEvent(_Name + ":dodges", _Entity.m_Dodges);
        GameAnalytics.NewDesignEvent(_Name + ":lostBalls", _Entity.m_LostBalls);
        GameAnalytics.NewDesignEvent(_Name + ":interceptions", _Entity.m_Interceptions);
        GameAnalytics.NewDesignEvent(_Name + ":touchdowns", _Entity.m_Touchdowns);
        // The entity keeps the percentage it sent.
        _Entity.m_BallPossessionPercent = (_Entity.m_BallPossessionTime / _PossessionTime)*100;
        GameAnalytics.NewDesignEvent(_Name + ":ballPossessionPercent", _Entity.m_BallPossessionPercent);
    }

    private TrackedFootballEntity GetTeam(Team _Team)
    {
        // Any value other than Team.A selects the team B record.
        return _Team == Team.A ? m_TeamATracking : m_TeamBTracking;
    }

    #endregion
}
