/*
 * Represents one player on the map: its team, human or AI type, movement state and spawn point.
 * Each frame it re-registers its map position once it has moved more than one unit since the last
 * update. The State setter enforces the ball-holder rule and broadcasts changes that MoveSystem
 * reacts to.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Player : MappedObject
{
    /// <summary>
    /// Squared threshold: moving from the origin to (0.8, 0, 0.8) gives 1.28, which exceeds 1 and
    /// triggers a map update.
    /// </summary>
    private const float c_SqrMapOffset = 1f;

    //---{ EDITOR FIELDS }---
    [SerializeField]
    private Team                    m_Team;
    [SerializeField]
    private PlayerType              m_PlayerType;
    [SerializeField]
    private MoveState               m_State = MoveState.Idle;

    [HideInInspector]
    public PlayerLabel              m_Label;
    [HideInInspector]
    public Transform                m_SpawnPosition;
    [HideInInspector]
    public Transform                m_BallPosition;
    [HideInInspector]
    public MoveSystem               m_MoveSystem;
    [HideInInspector]
    public StatsRecorder            m_StatsRecorder;
    
    //---{ PRIVATE FIELDS }---
    private PlayerSkinController    m_SkinController;
    private Vector3                 m_LastPosition;

    //---{ ACCESSORS }---
    public UnityAction<MoveState>       OnStateChange   = delegate { };

    public MoveState State
    {
        get { return m_State; }
        set
        {
            // While holding the ball, Run and Sprint requests are dropped silently, without
            // raising the event.
            if(m_State == MoveState.BallHolder)
            {
                if(value == MoveState.Run || value == MoveState.Sprint)
                {
                    return;
                }
            }

                // The event fires before the equality check and before assignment, so handlers
                // also receive repeats and see the old State.
                OnStateChange(value);

            if(m_State == value)
                return;

            m_State = value;
            
        }
    }

    public Team Team
    {
        get { return m_Team; }
        set { m_Team = value; }
    }

    public PlayerType PlayerType
    {
        get { return m_PlayerType; }
        set { m_PlayerType = value; }
    }

    public PlayerSkinController SkinController
    {
        get { return m_SkinController; }
        set { m_SkinController = value; }
    }
    
    protected override void Awake()
    {
        base.Awake();

        m_SkinController    = GetComponentInChildren<PlayerSkinController>();
        // m_Transform is cached here and used by Update, Respawn and both distance methods.
        m_Transform         = transform;

        m_MoveSystem        = GetComponent<MoveSystem>();

        // The true argument lets the label be found even when it is inactive.
        m_Label             = GetComponentInChildren<PlayerLabel>(true);
    }

    //---{ STATES }---
    private void Start()
    {
        // Team A skins keep following inventory skin and colour changes; other teams' skins are
        // unsubscribed.
        m_SkinController.RefreshSkins(Team == Team.A);
        RegisterMap();
        UpdateMap();
    }

    private void Update()
    {
        // m_LastPosition starts at the origin, so the first comparison is measured from there.
        if (SqrDistanceFrom(m_LastPosition) > c_SqrMapOffset)
        {
            UpdateMap();
            m_LastPosition = m_Transform.position;
        }
    }

    private void OnDestroy()
    {
        UnregisterMap();
    }

    public void Respawn()
    {
        m_MoveSystem.m_PhysicBody.Speed = 0f;
        // Zeroing the speed first stops leftover momentum from carrying over after the teleport.
        m_Transform.position = m_SpawnPosition.position;
    }

    public float SqrDistanceFrom(Transform _Target)
    {
        return Vector3.SqrMagnitude(_Target.transform.position - m_Transform.position);
    }

    public float SqrDistanceFrom(Vector3 _TargetPosition)
    {
        return Vector3.SqrMagnitude(_TargetPosition - m_Transform.position);
    }
}
