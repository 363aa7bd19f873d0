/*
 * Turns the AI behaviour state machine into a movement direction for its Player. On each input
 * poll it picks a state from the teams and ball possession, asks that state for a direction, keeps
 * the direction inside the pitch and emits it through OnDirectionReceived. Initialize must follow
 * Awake, which creates the state machine.
 */
using UnityEngine;

public class IAController : Controller
{
    [SerializeField]
    private BehaviourData m_BehaviourData;
    [SerializeField]
    private BehaviourCaracsData m_CaracsData;

    private Player m_Player;
    private Ball m_Ball;
    private BehaviourStateFSM m_BehaviourFSM;

    [SerializeField]
    private string m_CurrentBehaviour;

    private void Awake()
    {
        m_BehaviourFSM = new BehaviourStateFSM();
        m_BehaviourFSM.OnStateChanged += OnBehaviourStateChange;
        m_Player = GetComponent<Player>();
        m_Ball = SingletonMB<Ball>.Instance;
    }

    private void OnBehaviourStateChange(BehaviourState _BehaviourState)
    {
        // Keeps the current state's name as text in the serialized m_CurrentBehaviour field.
        m_CurrentBehaviour = _BehaviourState.ToString();
    }

    public void Initialize(BehaviourCaracsData _CaracsData, BehaviourData _BehaviourData)
    {
        m_BehaviourData = _BehaviourData;
        m_CaracsData = _CaracsData;
        m_BehaviourFSM.Initialize(m_Player, m_CaracsData);
    }

    protected override void GetInputDirection()
    {
        // The current state decides the next state key; that key is looked up in States and
        // becomes current before its direction is read.
        var _State = m_BehaviourFSM.State.DefineBehaviourState(m_Player.Team, m_Ball.Team, m_Ball.IsBallHolder(m_Player), m_BehaviourData);
        m_BehaviourFSM.State = m_BehaviourFSM.States[_State];

        var _Direction = m_BehaviourFSM.State.DefineDirection();

        ClampDirectionInPitch(ref _Direction);

        OnDirectionReceived.Invoke(_Direction);
    }

    private void ClampDirectionInPitch(ref Vector2 _Direction)
    {
        // Within 15 units of a side, a component is forced to point back inward. With m_PitchSizeX
        // 100, x 86 and direction.x 0.5, 86.5 > 85, so x becomes -1. The result need not stay unit
        // length.
        var offset = 15f;
        if (m_Player.transform.position.x + _Direction.x > m_Ball.m_PitchSizeX - offset)
        {
            _Direction.x = -1;
        }

        if (m_Player.transform.position.x + _Direction.x < -m_Ball.m_PitchSizeX + offset)
        {
            _Direction.x = 1;
        }

        if (m_Player.transform.position.z + _Direction.y > m_Ball.m_PitchSizeZ - offset)
        {
            _Direction.y = -1;
        }

        if (m_Player.transform.position.z + _Direction.y < -m_Ball.m_PitchSizeZ + offset)
        {
            _Direction.y = 1;
        }
    }
}
