/*
 * Drives a player's visual and haptic feedback from sibling component events: move states toggle
 * running and sprinting particles, collisions spawn a prefab, tackle successes and dodges play
 * boost FX and slow time when the booster is active and the cohort matches, and overspeed toggles
 * its particles. Initialize must be called with both booster data to fetch the components and
 * subscribe. Dash writes the gauge through DashJaugeDisplay and DashReadyAnimation, and the
 * direction arrow shows only for human players during kickoff input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerFxController : MonoBehaviour
{
    FSMManager m_FsmManager;

    Player m_Player;
    PhysicBody m_PhysicBody;
    DodgeDetector m_DodgeDetector;
    Controller m_InputController;

    BoosterData m_BumpBoosterData;
    BoosterData m_DodgeBoosterData;
    AnimatorController m_AnimatorController;
    FXManager m_FxManager;

    [Header("Movement FX")]

    [SerializeField] Transform m_DirectionArrow;
    [SerializeField] Image m_DashJauge;
    [SerializeField] Animator m_DashJaugeAnimator;
    [SerializeField] ParticleSystem m_FxRunning;
    [SerializeField] ParticleSystem m_FxSprinting;
    [SerializeField] ParticleSystem m_FxOverSpeed;
    [SerializeField] ParticleSystem m_FxBoosting;

    [Header("Collision FX")]

    [SerializeField] GameObject m_FxCollision;

    const float c_DashFillUpSpeed = 1f;

    public void Initialize(BoosterData _BumpBooster, BoosterData _DodgeBooster)
    {
        m_BumpBoosterData = _BumpBooster;
        m_DodgeBoosterData = _DodgeBooster;

        m_Player = GetComponent<Player>();
        m_PhysicBody = GetComponent<PhysicBody>();
        m_DodgeDetector = GetComponent<DodgeDetector>();
        m_FsmManager = FSMManager.Instance;
        m_InputController = GetComponent<Controller>();
        m_AnimatorController = GetComponent<AnimatorController>();
        m_FxManager = FXManager.Instance;

        m_Player.OnStateChange += OnStateChanged;

        m_DodgeDetector.OnDodge += OnDodge;

        m_PhysicBody.OnCollisionAnyDirection += OnCollisionFromAnyDirection;
        m_PhysicBody.OnTackleResult += OnTackleResult;

        m_InputController.OnDirectionReceived += OnDirectionReceived;
        m_InputController.OnInputUp += OnInputUp;

        m_AnimatorController.OnOverSpeed += OnOverSpeed;
        
        // The arrow starts visible only for humans; input release hides it, and kickoff direction
        // input shows it again.
        m_DirectionArrow.gameObject.SetActive(m_Player.PlayerType == PlayerType.Human);

        m_FxOverSpeed.gameObject.SetActive(false);
    }

    public void DashJaugeDisplay(float _FillAmount)
    {
        m_DashJauge.fillAmount = _FillAmount;
    }

    public void DashReadyAnimation()
    {
        m_DashJaugeAnimator.Play("IsReady");
    }

    void OnOverSpeed(bool _IsOverSpeed)
    {
        // Non-human players never show overspeed particles.
        if(m_Player.PlayerType == PlayerType.Human)
            m_FxOverSpeed.gameObject.SetActive(_IsOverSpeed);
    }

    void OnInputUp(Vector2 _ScreenPos)
    {
        m_DirectionArrow.gameObject.SetActive(false);
    }

    void OnDirectionReceived(Vector2 _Direction)
    {
        if(m_FsmManager.currentPhase == GamePhase.KICKOFF)
        {
            if(m_Player.PlayerType == PlayerType.Human)
            {
                ArrowRotation();
            }
        }
    }    

    void OnTackleResult(CollisionData _CollisionData, TackleResult _Result)
    {
        if (_Result == TackleResult.Success)
        {
            //Check if the bump boost is active for the bump boost cohort
            if (m_BumpBoosterData.m_IsBoostActive && VoodooSauce.GetPlayerCohort() == "WithBumpBoost")
            {
                m_FxBoosting.Play();
                m_FxManager.SlowTime(0.1f);
            }
        }
    }

    void OnCollisionFromAnyDirection(CollisionData _CollisionData)
    {
        // A new instance is created for every collision and is not destroyed here.
        Instantiate(m_FxCollision, transform.position, Quaternion.identity);
    }

    void OnDodge(Player _Dodger)
    {
        //Check if the dodge boost is active for the dodge boost cohort
        if (m_DodgeBoosterData.m_IsBoostActive && VoodooSauce.GetPlayerCohort() == "WithDodgeBoost")
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
            m_FxBoosting.Play();
            m_FxManager.SlowTime(0.1f);
        }
    }    

    //Gère l'état des particules FX 
    void OnStateChanged(MoveState _State)
    {
        // Ignores a notification whose state already matches the player's State property.
        if (_State == m_Player.State)
            return;

        // Idle and any unlisted state leave both particle objects as they were; BallHolder enables
        // both, the same as Sprint.
        switch (_State)
        {
            case MoveState.Bumped:
                m_FxRunning.gameObject.SetActive(false);
                m_FxSprinting.gameObject.SetActive(false);
                break;

            case MoveState.Ragdoll:
                m_FxRunning.gameObject.SetActive(false);
                m_FxSprinting.gameObject.SetActive(false);
                break;

            case MoveState.Run:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(false);
                break;

            case MoveState.Sprint:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(true);
                break;

            case MoveState.BallHolder:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(true);
                break;
        }

    }

    void ArrowRotation()
    {

        m_DirectionArrow.gameObject.SetActive(true);

        // Aims the arrow along the desired direction, then adds a 90-degree turn about its local X
        // axis.
        m_DirectionArrow.transform.rotation = Quaternion.LookRotation(m_PhysicBody.DesiredDirection, Vector3.up);
        m_DirectionArrow.transform.rotation *= Quaternion.Euler(90, 0, 0);

        // Adds 1 per second of kickoff input; the same Image is also set by DashJaugeDisplay from
        // Dash, so the fill shown is whichever write comes last.
        m_DashJauge.fillAmount += c_DashFillUpSpeed * Time.deltaTime;
    }
}
