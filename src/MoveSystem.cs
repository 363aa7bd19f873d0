/*
 * Connects a player's input, physics and movement states. Awake caches components and subscribes
 * to the player's state changes and to collision and dodge events. Initialize, which needs Awake's
 * references, wires the controller and sets up the animator, physics, boosters, effects and an
 * optional dash. During kick-off, input directions drive the physics body at full speed. Bumped
 * and Ragdoll states drop the ball and schedule Reset, which restores movement and the Run state.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveSystem : MonoBehaviour
{
    [SerializeField]
    private GameObject          m_RagdollPrefab;

    //---{ COMPONENTS }---
    [HideInInspector]
    public PhysicBody           m_PhysicBody;
    [HideInInspector]
    public Booster              m_DodgeBooster;
    [HideInInspector]
    public Booster              m_BumpBooster;

    //---{ PRIVATE FIELDS }---
    private StateDurationData   m_StateDuration;
    private RagDoll             m_RagDoll;
    private Player              m_Player;
    private Ball                m_Ball;
    private FSMManager          m_FsmManager;
    private DodgeDetector       m_DodgeDetector;
    private AnimatorController  m_AnimatorController;
    private Dash m_Dash;

    //---{ ACCESSOR }---
    public UnityAction                  OnTackleOpponent    = delegate { };
    public UnityAction<Player>          OnInterceptBall     = delegate { };
    public UnityAction<Player>          OnBumpEnemy         = delegate { };
    /// <summary>
    /// Proxies Player.State, so setting it here goes through Player's setter rules and
    /// OnStateChange.
    /// </summary>
    public MoveState State
    {
        get { return m_Player.State; }
        set { m_Player.State = value; }
    }

    /// <summary>
    /// Requires Controller, AnimatorController and PlayerFxController on the same object; a missing
    /// one makes GetComponent return null and the next line throw.
    /// </summary>
    public void Initialize(PlayerType _PlayerType, CharacterData _CharacterData)
    {
        m_StateDuration     = _CharacterData.m_StateDurationCaracs;

        Controller controller = GetComponent<Controller>();
        controller.OnDirectionReceived += OnDirectionReceived;
        controller.OnInputUp += OnInputUp;
        
        m_AnimatorController = GetComponent<AnimatorController>();
        m_AnimatorController.Initialize(_CharacterData.m_StateTransitionCaracs);
        
        // Movement starts disabled; in this class only Reset turns it on.
        m_PhysicBody.MovementActive = false;
        m_PhysicBody.Initialize(_CharacterData.m_MovementCaracs, _CharacterData.m_BumpCaracs);

        m_DodgeBooster      = new Booster(m_PhysicBody,
                                          _CharacterData.m_DodgeBoosterData.m_Speed, 
                                          _CharacterData.m_DodgeBoosterData.m_IsBoostActive);
        m_BumpBooster       = new Booster(m_PhysicBody,
                                          _CharacterData.m_BumpBoosterData.m_Speed, 
                                          _CharacterData.m_BumpBoosterData.m_IsBoostActive);

        PlayerFxController playerFxController = GetComponent<PlayerFxController>();
        playerFxController.Initialize(_CharacterData.m_BumpBoosterData, _CharacterData.m_DodgeBoosterData);

        // The dash exists only for human players in one cohort, and its presence changes what
        // OnInputUp does.
        if(VoodooSauce.GetPlayerCohort() == "With_AB14_DashOnRelease" && m_Player.PlayerType == PlayerType.Human)
        {
            m_Dash = new Dash(m_PhysicBody, playerFxController, controller, 0.2f);
        }
    }

    //---{ INITIALISATION }---
    private void Awake()
    {
        m_Ball = SingletonMB<Ball>.Instance;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_Player = GetComponent<Player>();
        m_PhysicBody = GetComponentInChildren<PhysicBody>();
        m_DodgeDetector = GetComponent<DodgeDetector>();

        m_Player.OnStateChange += OnStateChanged;
        m_PhysicBody.OnTackleResult += OnTackleResult;
        m_PhysicBody.OnBallInterception += OnBallInterception;
        m_PhysicBody.OnCollisionAnyDirection += OnCollisionFromAnyDirection;
        m_DodgeDetector.OnDodge += OnDodge;
    }

    private void OnDodge(Player _Dodger)
    {
        // The dodge boost is active only in two cohorts; in all others a dodge has no movement
        // effect here.
        if (VoodooSauce.GetPlayerCohort() == "With_AB1_DodgeBoost" || VoodooSauce.GetPlayerCohort() == "With_AB1_AB2_AB3")
        {
            m_DodgeBooster.Active();
        }
    }

    //---[ INPUT ]---
    private void OnBallInterception(CollisionData _CollisionData, PlayerType _InterceptorType)
    {
        if (_InterceptorType == PlayerType.Human)
        {
            OnInterceptBall(m_Player);
        }
    }

    private void OnCollisionFromAnyDirection(CollisionData _CollisionData)
    {
        if (m_Player.PlayerType == PlayerType.Human)
        {
            OnTackleOpponent();
        }
    }

    private void OnTackleResult(CollisionData _CollisionData, TackleResult _Result)
    {
        // Both a win and a draw report a bump for human players, but only a clean success fires
        // the bump booster, and one cohort skips it.
        if (_Result == TackleResult.Success || _Result == TackleResult.Draw)
        {
            if (m_Player.PlayerType == PlayerType.Human)
            {
                OnBumpEnemy(m_Player);
            }
            if (_Result != TackleResult.Draw)
            {
                if(VoodooSauce.GetPlayerCohort() == "With_AB16_ControlV4")
                    return;

                m_BumpBooster.Active();
            }
        }
    }

    private void OnDirectionReceived(Vector2 _Direction)
    {
        // Directions received outside the KICKOFF phase are ignored by this handler.
        if(m_FsmManager.currentPhase == GamePhase.KICKOFF)
        {
            m_PhysicBody.DesiredSpeed = m_PhysicBody.MaxSpeed;
            m_PhysicBody.DesiredDirection = new Vector3(_Direction.x, 0f, _Direction.y);   
        }
    }

    private void OnInputUp(Vector2 _ScreenPos)
    {
        // With the AutoRun debug option on, releasing input leaves movement unchanged.
        if(SROptions.Current.AutoRun == true)
            return;

        // Without a dash, release stops the player. With a dash, the player keeps its current
        // heading at maximum speed.
        if(m_Dash == null)
        {
            m_PhysicBody.DesiredDirection = Vector3.zero;
            m_PhysicBody.DesiredSpeed = 0f;
        }
        else
        {
            m_PhysicBody.DesiredDirection = m_PhysicBody.Direction;
            m_PhysicBody.DesiredSpeed = m_PhysicBody.MaxSpeed;
        }
        
    }

    //---[ STATES ]---
    private void OnStateChanged(MoveState _State)
    {
        // Player raises OnStateChange before storing the new value, so State still holds the old
        // state here; this check ignores re-entering the same state.
        if (_State == State)
            return;

        switch (_State)
        {
            case MoveState.Bumped:
                m_Ball.CheckDropBall(m_Player);
                // Reset is called by name through Invoke, so renaming it silently breaks recovery.
                // A pending Reset of an earlier knock-down is cancelled first.
                CancelInvoke("Reset");
                Invoke("Reset", m_StateDuration.m_BumpDuration);
                break;

            case MoveState.Ragdoll:
                m_Ball.CheckDropBall(m_Player);
                // The ragdoll must be built before Respawn, which moves the player to its spawn
                // point and zeroes the speed that SetUpRagDoll reads for the launch velocity.
                SetUpRagDoll(m_Player);
                m_Player.Respawn();
                CancelInvoke("Reset");
                Invoke("Reset", m_StateDuration.m_RagDollDuration);
                break;

        }
    }

    /// <summary>
    /// Run goes through Player's setter, which ignores Run while the player is the ball holder.
    /// </summary>
    public void Reset()
    {
        m_PhysicBody.MovementActive = true;
        m_Player.State = MoveState.Run;
        
    }

    private void SetUpRagDoll(Player _Player)
    {
        Transform   playerTransform         = transform;
        // The ragdoll spawns 7 units above the player at three times its scale, launched along the
        // bump direction at the body's current speed.
        Vector3     ragDollPos              = playerTransform.position + Vector3.up * 7f;
        GameObject  ragDollGameObject       = Instantiate(m_RagdollPrefab, ragDollPos, playerTransform.rotation);
        m_RagDoll                           = ragDollGameObject.GetComponent<RagDoll>();

        // The ragdoll shows the same skin and material as the player it replaces.
        m_RagDoll.SkinController.ActiveSkin(_Player.SkinController.PlayerSkin.m_SkinID);
        m_RagDoll.Initialize(m_PhysicBody.BumpDirection * m_PhysicBody.Speed);
        m_RagDoll.Material                  = _Player.SkinController.PlayerSkin.Material;
        m_RagDoll.transform.localScale      = playerTransform.localScale * 3f;
    }

}
