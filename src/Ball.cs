/*
 * Tracks the single ball: who holds it, which team owns it, where it is on the pitch and when it
 * scores. Every holder change goes through the Holder setter, which updates Team, triggers haptics
 * for human holders and raises OnBallHolderChange. A player touching a loose ball picks it up,
 * leaving the pitch drops it and throws it back, and Reset clears it. Each frame, Update enforces
 * the pitch rectangle, tests for a touchdown, then snaps the ball to the holder's carry point.
 * Game-phase changes from FSMManager show, hide, place and reset it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Ball : SingletonMB<Ball>
{
    [Header("HOLDER")]
    [SerializeField]
    private Team m_Team;
    [SerializeField]
    private Player m_Holder;

    [Header("PITCH")]
    public float m_PitchSizeX;
    public float m_PitchSizeZ;
    public float m_TouchDownPositionZ;
    public float m_PitchLength;

    [Header("DEBUG")]
    [SerializeField]
    private bool m_DisplayGizmos;

    public UnityAction<bool> OnTrailEnable = (_IsEnable) => { };
    public UnityAction<Team, Player> OnTouchDown = (_Team, _Scorer) => { };
    public UnityAction<Player, Player, float> OnBallHolderChange = (_Holder, _LastHolder, _YardPosition) => { };

    private bool m_IsTouchDown;
    private Rigidbody m_Rigidbody;
    private FSMManager m_FsmManager;
    private BallSkin m_BallSkin;
    private UserInfo m_UserInfo;

    /// <summary>
    /// Shifts z so the back line at -m_PitchSizeZ reads 0 and the far line reads m_PitchLength.
    /// </summary>
    public float BallPitchPosition { get { return transform.position.z + m_PitchSizeZ; } }

    /// <summary>
    /// Percentage of the pitch length covered: with m_PitchSizeZ 50 (length 100) and z 0, pitch
    /// position is 50, giving 50. Relies on m_PitchLength being set in Awake.
    /// </summary>
    public float BallYardPosition { get { return BallPitchPosition * 100 / m_PitchLength; } }

    public Team Team { get => m_Team; set => m_Team = value; }

    public Player Holder
    {
        get => m_Holder;
        set
        {
            // Assigning the same player again returns here, so OnBallHolderChange fires only on a
            // real change.
            if (m_Holder == value)
            {
                return;
            }

            var _LastHolder = m_Holder;
            m_Holder = value;

            // A null holder leaves the ball owned by Team.None.
            Team = m_Holder != null ? m_Holder.Team : Team.None;

            if (m_Holder && m_Holder.PlayerType == PlayerType.Human && m_UserInfo.IsVibration)
            {
                HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Medium);
            }

            // Listeners receive the new holder, the previous one and the yard position at the
            // moment of the change.
            OnBallHolderChange.Invoke(value, _LastHolder, BallYardPosition);
        }
    }

    public bool IsBallHolder(Player _Player)
    {
        return _Player == Holder;
    }

    public void CheckDropBall(Player _Player)
    {
        if (Holder == null)
        {
            return;
        }

        if (_Player == Holder)
        {
            Holder = null;
        }
    }

    private void Awake()
    {
        // Derived from the half-size, so any inspector value of m_PitchLength is overwritten.
        m_PitchLength = m_PitchSizeZ * 2;
        m_UserInfo = SingletonMB<UserInfo>.Instance;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        gameObject.SetActive(_Gamephase != GamePhase.MAIN_MENU);

        // Physics is re-enabled on every phase, and only SHOP turns it off again after placing the
        // ball at its fixed display spot.
        m_Rigidbody.isKinematic = false;
        switch (_Gamephase)
        {
            case GamePhase.SUCCESS:
            case GamePhase.FAILURE:
                Reset();
                break;
            case GamePhase.SHOP:
                Reset();
                transform.position = new Vector3(12.8f, 6.2f, -373);
                m_Rigidbody.isKinematic = true;
                break;
            case GamePhase.KICKOFF:
                Reset();
                break;
            case GamePhase.MAIN_MENU:
                Reset();
                break;
        }
    }
    private void Update()
    {
        // Limits and touchdown are checked before the snap below, so they use the position from
        // before this frame's snap.
        CheckPitchLimit();
        CheckTouchDown();

        if (Holder)
        {
            transform.position = Holder.m_BallPosition.position;
        }
    }

    private void CheckPitchLimit()
    {
        // Outside the rectangle ±m_PitchSizeX by ±m_PitchSizeZ, the holder loses the ball and goes
        // Idle. The ball then moves 20 units toward the world origin and gets speed 20 that way.
        // For example, at (0,0,60) with m_PitchSizeZ 50 it lands at (0,0,40).
        if (transform.position.x > m_PitchSizeX || transform.position.x < -m_PitchSizeX || transform.position.z > m_PitchSizeZ || transform.position.z < -m_PitchSizeZ)
        {
            if (Holder)
            {
                var player = m_Holder;
                Holder = null;
                CheckDropBall(player);
                player.State = MoveState.Idle;
            }
            var _Target = -transform.position.normalized;
            transform.position += _Target * 20f;
            m_Rigidbody.velocity = _Target * 20f;
        }
    }

    private void CheckTouchDown()
    {
        // m_IsTouchDown latches after the first score, so OnTouchDown fires once until Reset
        // clears it.
        if (Holder == null || m_IsTouchDown)
        {
            return;
        }

        // Team A scores past +m_TouchDownPositionZ and Team B past -m_TouchDownPositionZ; only the
        // holder's own team counts.
        if (transform.position.z > m_TouchDownPositionZ && Holder.Team == Team.A)
        {
            m_IsTouchDown = true;
            OnTouchDown(Team.A, m_Holder);
        }

        if (transform.position.z < -m_TouchDownPositionZ && Holder.Team == Team.B)
        {
            m_IsTouchDown = true;
            OnTouchDown(Team.B, m_Holder);
        }
    }

    private void OnDrawGizmos()
    {
        if (!m_DisplayGizmos)
        {
            return;
        }

        Gizmos.color = Color.green;
        // The green box is the pitch; the yellow box is the zone between the two touchdown lines.
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_PitchSizeX * 2, 2, m_PitchSizeZ * 2));
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_PitchSizeX * 2, 2, m_TouchDownPositionZ * 2));
    }

    private void OnCollisionEnter(Collision _Collision)
    {
        var _Player = _Collision.transform.GetComponent<Player>();

        if (_Player && Holder == null)
        {
            // Bumped or ragdolled players cannot pick up a loose ball.
            if (_Player.State == MoveState.Bumped || _Player.State == MoveState.Ragdoll)
            {
                return;
            }
            Holder = _Player;
            _Player.State = MoveState.BallHolder;

        }
    }

    public void Reset()
    {
        m_Rigidbody.angularVelocity = Vector3.zero;
        m_Rigidbody.velocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
        // Turning the trail off then on clears it through BallSkin.ActivateTrail, so the jump to
        // the reset position leaves no streak.
        OnTrailEnable(false);
        transform.position = Vector3.up * 5;
        m_IsTouchDown = false;
        OnTrailEnable(true);
        // Cleared last, so the holder-change event reports the reset spot: yard position 50 at z
        // 0.
        Holder = null;
    }
}
