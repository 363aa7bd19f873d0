/*
 * Moves a player as a sphere on the map and resolves its contacts with other bodies. Each
 * FixedUpdate queries the MapManager for nearby entities, turns qualifying hits into a pair of
 * CollisionData, and dispatches both sides through OnCollision, which picks a bump, a tackle
 * result or a ball interception from the attacker flag and the two move states. State changes from
 * the Player component switch collision, rotation and movement on or off and load speed limits
 * from the MovementCaracData given to Initialize, which must run before those states are entered.
 * Physic.Rotate and Physic.Move then act on the properties here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(SphereCollider))]
public class PhysicBody : MonoBehaviour
{
    public enum ECollisionType
    {
        NORMAL = 0,
        EXPLOSION,
    }

    #region variables components
    private Player m_Player;
    private SphereCollider m_Collider;
    private MapManager m_MapManager;
    private Ball m_Ball;

    /// <summary>
    /// Passed by ref to FindEntities on each check; it is allocated once in Awake.
    /// </summary>
    private List<GameObject> m_MapBuffer;

    [SerializeField]
    private bool m_BallHolder;

    #endregion
    #region variables infos

    [Header("Collision")]
    [SerializeField]
    private LayerMask m_CollisionLayer;
    [SerializeField]
    private bool m_CollisionActive;
    [SerializeField]
    private bool m_MovementActive;
    [SerializeField]
    private bool m_RotationActive;

    [Header("Movement")]
    [SerializeField]
    private Vector3 m_Velocity;
    [SerializeField]
    private float m_Speed;
    [SerializeField]
    private float m_DesiredSpeed;
    [SerializeField]
    private float m_AngularSpeed;
    [SerializeField]
    private float m_Acceleration;
    [SerializeField]
    private float m_Deceleration;
    [SerializeField]
    private Vector3 m_Direction;

    [SerializeField]
    private Vector3 m_DesiredDirection;
    [SerializeField]
    private Vector3 m_BumpDirection;
    [SerializeField]
    private float m_BumpSpeed;

    [Header("Limits")]
    [SerializeField]
    private float m_MinSpeed;
    [SerializeField]
    private float m_MinAngularSpeed;
    [SerializeField]
    private float m_MaxSpeed;
    [SerializeField]
    private float m_MaxAngularSpeed;
    [SerializeField]
    private float m_OverallMaxSpeed;

    [Header("Bump Strength")]
    [SerializeField]
    private float m_LightBumpStrength;
    [SerializeField]
    private float m_StrongBumpStrength;

    private MovementCaracData m_MoveCaracs;
    #endregion
    #region Unity Actions

    /// <summary>
    /// Every event starts with an empty handler, so Invoke has a target even when nobody has
    /// subscribed.
    /// </summary>
    public UnityAction<CollisionData> OnCollisionAnyDirection = (_CollisionData) => { };
    public UnityAction<CollisionData, PlayerType> OnBallInterception = (_CollisionData, _PlayerType) => { };
    public UnityAction<CollisionData, TackleResult> OnTackleResult = (_CollisionData, _Result) => { };
    public UnityAction<CollisionData> OnCollisionBack = (_CollisionData) => { };
    public UnityAction<CollisionData> OnCollisionFrontInferior = (_CollisionData) => { };
    public UnityAction<CollisionData> OnCollisionFrontSuperior = (_CollisionData) => { };
    public UnityAction<CollisionData, MoveState> OnCollisionFrontEqual = (_CollisionData, _State) => { };
    public UnityAction<PhysicBody, CollisionData> OnBodyEnter = (_OtherBody, _CollisionData) => { };
    public UnityAction<bool> OnMovementActiveChange = (_IsActive) => { };
    #endregion
    #region getters && setters
    public MoveState State { get { return m_Player.State; } set { m_Player.State = value; } }

    public Player Player {get {return m_Player;} set{m_Player = value;}}
    /// <summary>
    /// Asks the Ball singleton on each read; the serialized field only mirrors the last answer.
    /// </summary>
    public bool BallHolder { get { m_BallHolder = SingletonMB<Ball>.Instance.IsBallHolder(m_Player); return m_BallHolder; } }
    /// <summary>
    /// The change event fires on each assignment, even when the value is unchanged.
    /// </summary>
    public bool MovementActive {get {return m_MovementActive;} set{m_MovementActive = value; OnMovementActiveChange.Invoke(value); } }
    public bool RotationActive {get {return m_RotationActive;} set{m_RotationActive = value;}}
    public bool CollisionActive {get {return m_CollisionActive;} set{m_CollisionActive = value;}}
    /// <summary>
    /// Forward speed plus the bump push, scaled by Time.deltaTime into a per-step displacement; the
    /// result is also cached in m_Velocity, which collision detection reads.
    /// </summary>
    public Vector3 Velocity { get { m_Velocity = (transform.forward * Speed + BumpDirection * BumpSpeed) * Time.deltaTime; return m_Velocity; } }
    public float Speed {get { return m_Speed; } set { m_Speed = value;}}
    /// <summary>
    /// Clamped to the limits current at assignment; later changes to MinSpeed or MaxSpeed don't
    /// re-clamp it.
    /// </summary>
    public float DesiredSpeed { get { return m_DesiredSpeed; } set { m_DesiredSpeed = Mathf.Clamp(value, MinSpeed, MaxSpeed); } }
    public float BumpSpeed {get { return m_BumpSpeed; } set { m_BumpSpeed = value;}}
    public float Acceleration {get { return m_Acceleration; } set { m_Acceleration = value;}}
    public float Deceleration {get { return m_Deceleration; } set { m_Deceleration = value;}}
    /// <summary>
    /// Falls linearly as Speed rises and is clamped to the angular range. With angular 90–270 and
    /// speed 0–10: Speed 0 gives 270−90 = 180, Speed 5 gives 270−180 = 90, and Speed 10 gives 0,
    /// clamped up to 90.
    /// </summary>
    public float AngularSpeed { get { float val = MaxAngularSpeed - (MinAngularSpeed + Speed * (MaxAngularSpeed-MinAngularSpeed) / (MaxSpeed - MinSpeed)); m_AngularSpeed = Mathf.Clamp(val, MinAngularSpeed, MaxAngularSpeed); return m_AngularSpeed;} set {m_AngularSpeed = value;}}
    public float MinAngularSpeed {get { return m_MinAngularSpeed; } set { m_MinAngularSpeed = value; }}
    public float MinSpeed {get { return m_MinSpeed; } set { m_MinSpeed = value;}}
    public float MaxAngularSpeed {get { return m_MaxAngularSpeed; } set { m_MaxAngularSpeed = value; }}
    public float MaxSpeed { get {return m_MaxSpeed; } set { m_MaxSpeed = value;}}
    public float OverallMaxSpeed { get {return m_OverallMaxSpeed; } set { m_OverallMaxSpeed = value;}}
    public Vector3 BumpDirection { get { return m_BumpDirection; } set { m_BumpDirection = value; } }
    /// <summary>
    /// Always the current forward vector; the field only records the last read.
    /// </summary>
    public Vector3 Direction { get { m_Direction = transform.forward; return m_Direction; } }
    public Vector3 DesiredDirection {get { return m_DesiredDirection; } set { m_DesiredDirection = value;}}

    #endregion
    #region Unity callbacks

    void Awake()
    {
        m_Collider = GetComponent<SphereCollider>();
        m_Player = GetComponent<Player>();
        m_MapManager = SingletonMB<MapManager>.Instance;
        m_Ball = SingletonMB<Ball>.Instance;
        m_MapBuffer = new List<GameObject>();

        // m_Player must be found on this GameObject, since it is dereferenced here.
        m_Player.OnStateChange += OnStateChanged;
    }

    private void OnStateChanged(MoveState _State)
    {
        // A reported state equal to the current State changes nothing.
        if (_State == State)
            return;

        switch (_State)
        {
            // Unlike Ragdoll, Bumped leaves MovementActive as it was.
            case MoveState.Bumped:
                RotationActive = false;
                CollisionActive = false;
                break;

            case MoveState.Ragdoll:
                CollisionActive = false;
                RotationActive = false;
                MovementActive = false;
                break;

            // Run, Sprint and Idle restore MaxSpeed to the unjittered value from the data,
            // dropping the random offset set in Initialize; Run and Sprint also clear BumpSpeed.
            case MoveState.Run:
                RotationActive = true;
                CollisionActive = true;
                // Run leaves MinSpeed alone.
                MaxSpeed = m_MoveCaracs.m_MaxSpeed;
                Acceleration = m_MoveCaracs.m_Acceleration;
                MinAngularSpeed = m_MoveCaracs.m_AngularSpeedMin;
                MaxAngularSpeed = m_MoveCaracs.m_AngularSpeedMax;
                BumpSpeed = 0;
                break;
            case MoveState.Sprint:
                RotationActive = true;
                CollisionActive = true;
                MinSpeed = 0;
                MaxSpeed = m_MoveCaracs.m_MaxSpeed;
                Acceleration = m_MoveCaracs.m_Acceleration;
                MinAngularSpeed = m_MoveCaracs.m_AngularSpeedMin;
                MaxAngularSpeed = m_MoveCaracs.m_AngularSpeedMax;
                BumpSpeed = 0;
                break;

            // Holding the ball swaps in the with-ball limits, and using one angular speed for both
            // bounds makes AngularSpeed constant.
            case MoveState.BallHolder:
                RotationActive = true;
                CollisionActive = true;
                MinSpeed = 0;
                MaxSpeed = m_MoveCaracs.m_MaxSpeedWithBall;
                Acceleration = m_MoveCaracs.m_AccelerationWithBall;
                MinAngularSpeed = m_MoveCaracs.m_AngularSpeedWithBall;
                MaxAngularSpeed = m_MoveCaracs.m_AngularSpeedWithBall;
                BumpSpeed = 0;
                break;

            // Idle is the only listed state that turns MovementActive back on after Ragdoll or the
            // default case switched it off.
            case MoveState.Idle:
                MaxSpeed = m_MoveCaracs.m_MaxSpeed;
                RotationActive = true;
                CollisionActive = true;
                MovementActive = true;
                break;

            default:
                RotationActive = false;
                CollisionActive = false;
                MovementActive = false;
                break;
        }
    }

    #endregion

    #region public API

    /// <summary>
    /// Must run before state changes that read m_MoveCaracs. MaxSpeed gets a random offset of up to
    /// 5 either way, so a base of 20 yields a value from 15 to 25 (Random.Range on floats includes
    /// both ends), while OverallMaxSpeed keeps the base 20.
    /// </summary>
    public void Initialize(MovementCaracData _MovementCaracData, BumpCaracData _BumpCaracData)
    {
        m_MoveCaracs = _MovementCaracData;
        MinAngularSpeed = _MovementCaracData.m_AngularSpeedMin;
        MaxAngularSpeed = _MovementCaracData.m_AngularSpeedMax;
        MinSpeed = 0;
        OverallMaxSpeed = _MovementCaracData.m_MaxSpeed;
        Deceleration = _MovementCaracData.m_Deceleration;
        float maxSpeedJitter = 5.0f;
        float baseMaxSpeed = _MovementCaracData.m_MaxSpeed;
        MaxSpeed = Random.Range(baseMaxSpeed - maxSpeedJitter, baseMaxSpeed + maxSpeedJitter);

        m_LightBumpStrength = _BumpCaracData.m_LightBumpStrength;
        m_StrongBumpStrength = _BumpCaracData.m_StrongBumpStrength;
    }

    #endregion

    #region logic

    private void FixedUpdate()
    {
        // Detection runs first, on the velocity cached by the last Velocity read, before Rotate
        // and Move act for this step.
        CollisionDetection();
        Physic.Rotate(this);
        Physic.Move(this);
    }

    private void CollisionDetection()
    {
        CollisionDetection(m_Collider.radius, m_Velocity.magnitude);
    }

    /// <summary>
    /// NORMAL widens the search by the velocity length, applies a 30° cone to far targets and stops
    /// after the first handled hit; EXPLOSION uses the bare radius and handles every body in range.
    /// With _AffectSelf false, this body is skipped in the loop and its own events are suppressed,
    /// while the other bodies are still notified.
    /// </summary>
    private void CollisionDetection
    (
        float _Radius,
        float _VelMag,
        bool _AffectSelf = true,
        ECollisionType _CollisionType = ECollisionType.NORMAL
    )
    {
        float r = _Radius;
        if(_CollisionType == ECollisionType.NORMAL)
            r += _VelMag;
        
        // Squared before being passed on: a radius of 0.5 and a velocity length of 0.1 give 0.6,
        // passed as 0.36.
        r *= r;

        // The buffer is filled only when the presence test finds something within range.
        if(!m_MapManager.IsEntityPresent(gameObject, transform.position, r))
            return;
        
        m_MapManager.FindEntities(gameObject, transform.position, r, ref m_MapBuffer);

        for(int i = 0; i < m_MapBuffer.Count; i++)
        {
            PhysicBody otherBody = m_MapBuffer[i].GetComponent<PhysicBody>();

            if(otherBody == null || (otherBody == this && !_AffectSelf))
            {
                continue;
            }

            // Both bodies must have collision on; Bumped, Ragdoll and unlisted states turn it off
            // for this body.
            if(!CollisionActive || !otherBody.CollisionActive)
            {
                continue;
            }

            Transform otherTransform = otherBody.transform;
            Vector3 dir = otherTransform.position - transform.position;

            if(_CollisionType == ECollisionType.NORMAL)
            {
                // Bodies closer than two radii plus the velocity length always count; farther ones
                // count only within 30° of the velocity. With radius 0.5 and speed 0.1, a body 1.5
                // away and 40° off is skipped.
                if(dir.magnitude > 2 * _Radius + _VelMag)
                {
                    float angle = Vector3.Angle(m_Velocity, dir);

                    if(angle > 30)
                        continue;
                }
            }

            // Both sides get the same summed velocity and one impact point on this body's surface,
            // facing the other body.
            Vector3 vel = m_Velocity + otherBody.m_Velocity;
            Vector3 impactPoint = transform.position + dir.normalized * _Radius;

            CollisionData dataSelfToOther = Physic.CreateCollisionData
            (
                playerController: this,
                collided: otherBody,
                collisionPoint: impactPoint,
                velocity: vel
            );

            CollisionData dataOtherToSelf = Physic.CreateCollisionData
            (
                playerController: otherBody,
                collided: this,
                collisionPoint: impactPoint,
                velocity: vel
            );

            if(_AffectSelf)
            {
                OnBodyEnter.Invoke(otherBody, dataSelfToOther);
                OnCollision(otherBody, dataSelfToOther);
            }

            otherBody.OnBodyEnter.Invoke(this, dataOtherToSelf);
            otherBody.OnCollision(this, dataOtherToSelf);

            // NORMAL stops after the first body that passed the filters, so only one collision is
            // handled per step.
            if(_CollisionType == ECollisionType.NORMAL)
                break;
        }
    }

    /// <summary>
    /// Enemy contacts raise OnCollisionAnyDirection first; ally contacts go only to OnAllyContact.
    /// When this player attacks, a stronger state wins through OnBumpFrontSuperior, an equal Sprint
    /// wins after a speed loss, an equal Run is bumped and draws, other equal states report
    /// nothing, and a weaker state is bumped and fails. When not attacking, the player counts as
    /// hit from behind and fails.
    /// </summary>
    private void OnCollision(PhysicBody _OtherBody, CollisionData _CollisionData)
    {
        if (!_CollisionData.IsAllyCollision)
            OnBumpFromAnyDirection(_CollisionData);

        if (_CollisionData.IsAllyCollision)
        {
            OnAllyContact(_CollisionData);
            return;
        }
        if (_CollisionData.ThisPlayer.IsPlayerAttacking)
        {
            if (IsStateStronger(_CollisionData))
            {
                OnBumpFrontSuperior(_CollisionData);
                return;
            }
            if (IsStateEqual(_CollisionData))
            {
                if (State == MoveState.Sprint)
                {
                    OnBumpFrontEqualSprint(_CollisionData);
                    OnBumpSuccess(_CollisionData, TackleResult.Success);
                }
                else if (State == MoveState.Run)
                {
                    OnBumpFrontEqualRun(_CollisionData);
                    OnBumpDraw(_CollisionData);
                }
                return;
            }
            OnBumpFrontInferior(_CollisionData);
            OnBumpFailure(_CollisionData);
            return;
        }
        OnBumpBack(_CollisionData);
        OnBumpFailure(_CollisionData);
    }

    private void OnBumpFromAnyDirection(CollisionData _CollisionData)
    {
        OnCollisionAnyDirection.Invoke(_CollisionData);
        if (m_Player.PlayerType == PlayerType.Human)
            SingletonMB<CameraShake>.Instance.Shake(CameraShake.ShakePower.Heavy);
    }

    private void OnBumpSuccess(CollisionData _CollisionData, TackleResult _Result)
    {
        OnTackleResult.Invoke(_CollisionData, _Result);
    }
    
    private void OnBumpFrontSuperior(CollisionData _CollisionData)
    {
        // Only an IA winner stops and is pushed lightly along the other player's direction; Human
        // and FakeHuman keep their speed. The ball check that follows also reports the tackle
        // result.
        switch (Player.PlayerType)
        {
            case PlayerType.IA:
                Speed = 0;
                BumpDirection = _CollisionData.CollidedPlayer.Velocity.Direction;
                BumpSpeed = m_LightBumpStrength;
                State = MoveState.Bumped;
                break;
            case PlayerType.Human:
            case PlayerType.FakeHuman:
                Speed = Speed;
                break;
        }
        CheckBallInterception(_CollisionData, Player.PlayerType);
        OnCollisionFrontSuperior.Invoke(_CollisionData);
    }

    private void OnBumpFrontEqualSprint(CollisionData _CollisionData)
    {
        // Human and FakeHuman lose 20% of their speed, so 10 becomes 8. An IA stops and is thrown
        // strongly along the other player's velocity, into Ragdoll when the data marks a human
        // collision and into Bumped otherwise.
        switch (Player.PlayerType)
        {
            case PlayerType.Human:
                Speed *= 0.8f;
                break;
            case PlayerType.FakeHuman:
                Speed *= 0.8f;
                break;
            
            case PlayerType.IA:
                Speed = 0;
                State = _CollisionData.IsHumanCollision ? MoveState.Ragdoll : MoveState.Bumped;
                BumpSpeed = m_StrongBumpStrength;
                BumpDirection = _CollisionData.CollidedPlayer.Velocity.Value.normalized;
                break;
        }
        OnCollisionFrontEqual.Invoke(_CollisionData, MoveState.Sprint);
    }

    private void OnBumpDraw(CollisionData _CollisionData)
    {
        OnTackleResult.Invoke(_CollisionData, TackleResult.Draw);
    }

    private void OnBumpFrontEqualRun(CollisionData _CollisionData)
    {
        // A light push along the other player's velocity, whatever the player type.
        BumpSpeed = m_LightBumpStrength;
        BumpDirection = _CollisionData.CollidedPlayer.Velocity.Value.normalized;
        State = MoveState.Bumped;
        OnCollisionFrontEqual.Invoke(_CollisionData, MoveState.Run);
    }

    private void OnBumpFailure(CollisionData _CollisionData)
    {
        OnTackleResult.Invoke(_CollisionData, TackleResult.Failure);
    }

    private void OnBumpFrontInferior(CollisionData _CollisionData)
    {
        // An IA loser goes to Ragdoll with the strong bump, while Human and FakeHuman are only
        // Bumped with the light one; in every case the push follows the other player's velocity.
        switch (Player.PlayerType)
        {
            case PlayerType.IA:
                BumpSpeed = m_StrongBumpStrength;
                State = MoveState.Ragdoll;
                break;
            case PlayerType.FakeHuman:
            case PlayerType.Human:
                BumpSpeed = m_LightBumpStrength;
                State = MoveState.Bumped;
                break;
        }
        BumpDirection = _CollisionData.CollidedPlayer.Velocity.Value.normalized;
        OnCollisionFrontInferior.Invoke(_CollisionData);
    }

    private void OnBumpBack(CollisionData _CollisionData)
    {
        // Same split as a frontal loss, but it raises OnCollisionBack.
        switch (Player.PlayerType)
        {
            case PlayerType.IA:
                BumpSpeed = m_StrongBumpStrength;
                State = MoveState.Ragdoll;
                break;
            case PlayerType.FakeHuman:
            case PlayerType.Human:
                BumpSpeed = m_LightBumpStrength;
                State = MoveState.Bumped;
                break;
        }
        BumpDirection = _CollisionData.CollidedPlayer.Velocity.Value.normalized;
        OnCollisionBack.Invoke(_CollisionData);
    }

    private void OnAllyContact(CollisionData _CollisionData)
    {
        // Only players in the ally-pass cohort get this; for everyone else, ally contact does
        // nothing. A non-IA player takes the ball from an ally who holds it, while an IA leaves
        // the outcome to Ball.CheckDropBall.
        if (VoodooSauce.GetPlayerCohort() == "With_AB6_AllyPass")
        {
            if (!_CollisionData.CollidedPlayer.IsBallHolder)
                return;
            if (Player.PlayerType != PlayerType.IA)
            {
                m_Ball.Holder = m_Player;
                State = MoveState.BallHolder;
            }
            else
                m_Ball.CheckDropBall(m_Player);
        }
    }

    private bool CheckBallInterception(CollisionData _CollisionData, PlayerType _InterceptorType)
    {
        // When the other player has no ball, this is a plain successful tackle and the method
        // returns false.
        if (!_CollisionData.CollidedPlayer.IsBallHolder)
        {
            OnBumpSuccess(_CollisionData, TackleResult.Success);
            return false;
        }
        // Only Human and FakeHuman take the ball here; an IA interceptor still raises the event,
        // creates the shock wave and reports SuccessInterception.
        switch (_InterceptorType)
        {
            case PlayerType.FakeHuman:
            case PlayerType.Human:
                m_Ball.Holder = m_Player;
                State = MoveState.BallHolder;
                break;
        }
        OnBallInterception.Invoke(_CollisionData, _InterceptorType);
        new ShockWave(m_Player, 60, 70);
        OnBumpSuccess(_CollisionData, TackleResult.SuccessInterception);
        return true;
    }

    private bool IsStateStronger(CollisionData _CollisionData)
    {
        // The state with the larger hash code counts as stronger, so the ordering follows
        // MoveState's hash values.
        return _CollisionData.ThisPlayer.State.GetHashCode() > _CollisionData.CollidedPlayer.State.GetHashCode();
    }

    private bool IsStateEqual(CollisionData _CollisionData)
    {
        return _CollisionData.ThisPlayer.State == _CollisionData.CollidedPlayer.State;
    }

    #endregion
}
