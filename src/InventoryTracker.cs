/*
 * Turns game events into unlock progress for inventory items. StartTracking loads the last-login
 * date and subscribes to phase changes, rank-ups, ball events and currency changes. The GAME phase
 * hooks each player's tackle and interception events. SUCCESS or FAILURE ends the game: it counts
 * a played game and resets one-game progress. For every still-locked item whose unlocking method
 * matches, progress is either added to (counts, seconds, yards) or overwritten (rank, currency).
 * StartTracking must run before CheckDays or any phase change, because both use fields it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;


public class InventoryTracker
{
    private InventoryManager m_Inventory;
    private PlayerManager m_PlayerManager;
    private Ball m_Ball;
    private Managers.GameManager m_GameManager;
    private List<Player> m_TrackedPlayers;

    private bool m_Playing = false;

    private float m_PickUpBallTime = 0f;
    private float m_PickUpBallAt = 0f;

    private PersistentVariable<string> m_LastLoginPersistentDate;
    private DateTime m_LastLogin;
    /// <summary>
    /// The setter also saves the value in the invariant long-date format "D", so StartTracking can
    /// parse it back. That format keeps only the date, which is all CheckDays compares.
    /// </summary>
    private DateTime LastLogin
    {
        get { return m_LastLogin; }
        set
        {
            m_LastLogin = value;
            m_LastLoginPersistentDate.Value = m_LastLogin.ToString("D", CultureInfo.InvariantCulture);
        }
    }

    public InventoryTracker()
    {
    }

    public void StartTracking()
    {
        // Defaults to DateTime.MinValue, so the very first CheckDays sees an earlier date and
        // counts a play day.
        m_LastLoginPersistentDate = new PersistentVariable<string>("LastLogin", DateTime.MinValue.ToString("D", CultureInfo.InvariantCulture));
        m_LastLogin = DateTime.Parse(m_LastLoginPersistentDate.Value, CultureInfo.InvariantCulture);

        m_Inventory = SingletonMB<InventoryManager>.Instance;
        m_PlayerManager = SingletonMB<PlayerManager>.Instance;
        m_GameManager = SingletonMB<Managers.GameManager>.Instance;
        m_Ball = SingletonMB<Ball>.Instance;

        m_Playing = false;

        SingletonMB<FSMManager>.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        SingletonMB<RankingManager>.Instance.OnRankUp += OnRankUp;

        m_Ball.OnTouchDown += OnTouchDown;
        m_Ball.OnBallHolderChange += OnBallHolderChange;

        SingletonMB<UserInfo>.Instance.OnCurrencyChange += OnCurrencyChangeEvent;
        // Seeds currency-based progress with the current balance instead of waiting for the next
        // currency change.
        SetUnlockProgression(SingletonMB<UserInfo>.Instance.Currency, UnlockableData.EUnlockingMethod.CURRENCY);
    }

    public void CheckDays()
    {

        // Counts at most one play day per local calendar day, however often this runs; a gap of
        // several days still adds only 1.
        if (LastLogin.Date < DateTime.Now.Date)
        {
            IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.PLAY_DAYS);
            LastLogin = DateTime.Now;
        }
    }

    private void OnRankUp(int _NewRank)
    {
        SetUnlockProgression(_NewRank, UnlockableData.EUnlockingMethod.REACH_RANK);
    }

    public void StartGameTracking()
    {
        m_PickUpBallTime = 0f;
        m_TrackedPlayers = m_PlayerManager.GetPlayers();
        TrackPlayers();
    }

    public void EndGameTracking()
    {
        IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.PLAYED_GAMES);
        UntrackPlayers();
        m_PickUpBallTime = 0f;

        // Runs after the played-game increment, so progress of one-game-timeframe items is zeroed,
        // including anything gained this game.
        ResetUnlockProgression(0f, UnlockableData.EUnlockingTimeframe.ONE_GAME);
    }

    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        switch (_GamePhase)
        {
            case GamePhase.GAME:
                StartGameTracking();
                break;
            case GamePhase.SUCCESS:
                // A win counts toward WIN before the end-of-game steps shared with FAILURE.
                IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.WIN);
                EndGameTracking();
                break;
            case GamePhase.FAILURE:
                EndGameTracking();
                break;
        }
    }

    private void TrackPlayers()
    {
        m_Playing = true;

        for (var i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall += OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy += OnBumpEnemy;
        }
    }

    private void UntrackPlayers()
    {
        m_Playing = false;

        for (var i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall -= OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy -= OnBumpEnemy;
        }
    }

    private void OnBumpEnemy(Player _Player)
    {
        // Only tackles by a human player count.
        if(_Player != null && _Player.PlayerType == PlayerType.Human)
            IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.TACKLE);
    }

    private void OnInterceptBall(Player _Player)
    {
        if (_Player != null && _Player.PlayerType == PlayerType.Human)
            IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.INTERCEPTION);
    }

    /// <summary>
    /// First checks whether a human gave up the ball after a recorded pickup. If so, it adds the
    /// seconds held and the yards gained, clamped to 0..100 so losing ground adds nothing, and
    /// clears the pickup. For example, a pickup at yard 20 at 30s lost at yard 55 at 36s adds 6
    /// possession and 35 distance. Otherwise a human pickup records its time and yard.
    /// </summary>
    private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        if (_LastHolder != null && _LastHolder.PlayerType == PlayerType.Human && m_PickUpBallTime - Mathf.Epsilon > 0)
        {
            IncreaseUnlockProgression(Time.time - m_PickUpBallTime, UnlockableData.EUnlockingMethod.BALL_POSSESSION);
            IncreaseUnlockProgression(Mathf.Clamp(_YardPosition - m_PickUpBallAt, 0f, 100f), UnlockableData.EUnlockingMethod.DISTANCE);
            m_PickUpBallTime = 0f;
            m_PickUpBallAt = 0f;
        }
        else if (_Holder != null && _Holder.PlayerType == PlayerType.Human)
        {
            m_PickUpBallTime = Time.time;
            m_PickUpBallAt = _YardPosition;
        }
    }

    private void OnTouchDown(Team _Team, Player _Player)
    {
        if (_Player != null && _Player.PlayerType == PlayerType.Human) {
            IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.SCORE_TOUCHDOWN);
            // An overtime touchdown counts toward both touchdown methods.
            if (m_GameManager.IsGoldenGoal())
            {
                IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.SCORE_OVERTIME_TOUCHDOWN);
            }
        }
    }

    /// <summary>
    /// All three helpers skip unlocked items, so an item's progress stops changing once it unlocks.
    /// </summary>
    private void IncreaseUnlockProgression(float _Value, UnlockableData.EUnlockingMethod _Method)
    {
        for (var i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingMethod == _Method)
            {
                m_Inventory.Items[i].Progress += _Value;
            }
        }
    }

    private void SetUnlockProgression(float _Value, UnlockableData.EUnlockingMethod _Method)
    {
        for (var i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingMethod == _Method)
            {
                m_Inventory.Items[i].Progress = _Value;
            }
        }
    }

    /// <summary>
    /// Matches items by timeframe, not by unlocking method.
    /// </summary>
    private void ResetUnlockProgression(float _Value, UnlockableData.EUnlockingTimeframe _Timeframe)
    {
        for (var i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingTimeframe == _Timeframe)
            {
                m_Inventory.Items[i].Progress = _Value;
            }
        }
    }

    private void OnCurrencyChangeEvent(int _Value)
    {
        SetUnlockProgression(_Value, UnlockableData.EUnlockingMethod.CURRENCY);
    }
}
