/*
 * Singleton camera rig: a holder transform follows the player or ball while the child Camera's
 * local pose is set per game phase. Awake loads the indexed CameraData into base local position
 * and rotations and subscribes to phase changes. In kickoff and tackle, FixedUpdate eases the
 * holder toward the player, faster while movement is active, and in kickoff may shift the camera
 * toward the player's desired direction. In touchdown and overtime, Update spins the holder and
 * follows the ball on unscaled time.
 */
using DG.Tweening;
using UnityEngine;
using static FSMManager;

public class MainCamera : SingletonMB<MainCamera>
{
    /// <summary>
    /// Indexed by m_CameraIndex; an index outside the array throws in SetUpBasicSettings.
    /// </summary>
    [SerializeField] CameraData[] m_CameraSettings;
    [SerializeField] int m_CameraIndex;
    [SerializeField] bool m_CameraLookDirection;

    public float m_TouchdownRotationSpeed;
    public float m_RotationSpeed;

    [Header("Caracteristics")]
    public float m_SpeedMin = 1.5f;
    public float m_SpeedMax = 10f;

    [Header("Look Direction")]
    private float m_LookDistanceDirection = 20;

    [HideInInspector]
    public Player m_Player;

    private Transform m_Transform;
    private FSMManager m_FsmManager;
    private Camera m_Camera;
    private Ball m_Ball;

    private Vector3 m_BasicLocalPosition;
    private Quaternion m_BasicLocalHolderRotation;
    private Quaternion m_BasicLocalRotation;

    [HideInInspector] public ParticuleSystemController m_FxRankUp;

    /// <summary>
    /// Setting only stores the new base values and look mode; the pose itself is applied at the
    /// next KICKOFF phase change.
    /// </summary>
    public int CameraIndex
    {
        get => m_CameraIndex;
        set
        {
            m_CameraIndex = value;
            SetUpBasicSettings(m_CameraIndex);
        }
    }

    void Awake()
    {
        m_Transform = transform;
        m_Camera = GetComponentInChildren<Camera>();
        SetUpBasicSettings(m_CameraIndex);
        // Replaces any inspector value of rotation speed.
        m_RotationSpeed = 3.0f;
        m_Ball = Ball.Instance;
        m_FsmManager = FSMManager.Instance;
        m_FsmManager.onGamePhaseChanged += GamePhaseChange;
        m_FxRankUp = GetComponentInChildren<ParticuleSystemController>();
    }

    void SetUpBasicSettings(int _CameraIndex)
    {
        m_BasicLocalPosition = m_CameraSettings[_CameraIndex].m_Position;

        m_BasicLocalRotation = Quaternion.Euler(new Vector3(m_CameraSettings[_CameraIndex].m_VerticalRotation, 0, 0));
        m_BasicLocalHolderRotation = Quaternion.Euler(new Vector3(0, m_CameraSettings[_CameraIndex].m_HorizontalRotation, 0));

        // Look-direction mode is on only when the setting's horizontal rotation is zero or
        // negative.
        m_CameraLookDirection = (m_CameraSettings[_CameraIndex].m_HorizontalRotation <= 0f);
    }

    void GamePhaseChange(GamePhase _Gamephase)
    {
        // The default label before KICKOFF is legal; KICKOFF still takes its own case, and any
        // unlisted phase, such as TACKLE, snaps the holder to the ball.
        switch (_Gamephase)
        {
            case GamePhase.MAIN_MENU:

                transform.localRotation = Quaternion.Euler(0, 180, 0);
                Vector3 mainMenulocalPos = m_Camera.transform.localPosition;
                mainMenulocalPos.y = 24.87f;
                m_Camera.transform.localPosition = mainMenulocalPos;
                m_Camera.transform.localRotation = Quaternion.Euler(0.6f, 0, 0);

                break;
            case GamePhase.SHOP:

                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0.9f, -1.4f, -411.5f);
                m_Camera.transform.localPosition = new Vector3(-1, 5.8f, -78.7f);
                m_Camera.transform.localRotation = Quaternion.Euler(21.5f, 2.2f, 0);

                break;

            case GamePhase.SUCCESS:
            case GamePhase.FAILURE:

                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0, 0, -60f);
                m_Camera.transform.localPosition = new Vector3(-1, 4, -155.8f);
                m_Camera.transform.localRotation = Quaternion.Euler(-7.81f, 2.2f, 0);

                break;
            default:

                transform.position = m_Ball.transform.position.Flat();
                transform.localRotation = Quaternion.Euler(0, 230, 0);
                Vector3 localPos = m_Camera.transform.localPosition;
                localPos.y = 35f;
                m_Camera.transform.localPosition = localPos;
                m_Camera.transform.localRotation = Quaternion.Euler(10, 0, 0);

                break;
            case GamePhase.KICKOFF:

                transform.localRotation = m_BasicLocalHolderRotation;
                m_Camera.transform.localPosition = m_BasicLocalPosition;
                m_Camera.transform.localRotation = m_BasicLocalRotation;

                break;
        }
    }

    void FixedUpdate()
    {
        if (m_Player)
        {
            if (m_FsmManager.currentPhase == GamePhase.KICKOFF || m_FsmManager.currentPhase == GamePhase.TACKLE)
            {
                //if a key is down (it means the movement is active) speedMax else speedMin
                float _CameraSpeed = m_Player.m_MoveSystem.m_PhysicBody.MovementActive ? m_SpeedMax : m_SpeedMin;

                // The lerp factor is fixedDeltaTime times speed: with a 0.02 step, 0.2 of the gap
                // is closed per step while moving and 0.03 while not.
                m_Transform.position = Vector3.Lerp(m_Transform.position, m_Player.transform.position.Flat(), Time.fixedDeltaTime * _CameraSpeed);

                //Check if the camera should look direction before all
                if(m_CameraLookDirection)
                    CameraLookAtDirection();
            }
        }
    }

    private void Update()
    {
        if (m_FsmManager.currentPhase == GamePhase.TOUCHDOWN || m_FsmManager.currentPhase == GamePhase.OVERTIME)
        {
            // Spins m_TouchdownRotationSpeed degrees per unscaled second, so the rotation runs
            // even when the time scale is lowered.
            m_Transform.rotation *= Quaternion.AngleAxis(Time.unscaledDeltaTime * m_TouchdownRotationSpeed, Vector3.up);
            m_Transform.position = Vector3.Lerp(m_Transform.position, m_Ball.transform.position.Flat(), Time.unscaledDeltaTime * m_SpeedMax);
        }
    }

    private void CameraLookAtDirection()
    { 
        //For Phase KICK_OFF
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
            return;

        Vector3 direction = m_Player.m_MoveSystem.m_PhysicBody.DesiredDirection;
        // Target is the base local position plus the unit desired direction, turned by the base
        // yaw, times 20; a zero direction normalizes to zero and leaves the base position.
        var targetPos = m_BasicLocalPosition + m_BasicLocalHolderRotation * direction.normalized * m_LookDistanceDirection;
        // With the default rotation speed of 3 and a 0.02 step, the factor is 0.018, a slow drift
        // toward the target.
        m_Camera.transform.localPosition = Vector3.Lerp(m_Camera.transform.localPosition, targetPos, Time.fixedDeltaTime * m_RotationSpeed * 0.3f);
    }
}
