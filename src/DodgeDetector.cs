/*
 * While its player holds the ball, compares the opponents in range and in front this frame with
 * last frame's list and raises OnDodge when the list shrinks. A cooldown on unscaled time spaces
 * out dodges, and leaving the BallHolder state clears both lists so stale counts do not carry
 * over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Player))]
public class DodgeDetector : MonoBehaviour
{
    Player m_Player;

    public UnityAction<Player> OnDodge = delegate { };

    List<Player> m_ClosePlayers;
    List<Player> m_LastFrameClosePlayers;

    //A do not dodge zone in time
    float m_LastDodgeTime;

    //Avoid spam dodge when a bunch of field players are close
    [SerializeField] float m_DodgeCoolDown = 0.2f;

    [SerializeField] float m_DetectionDistance;
    /// <summary>
    /// Overwritten in Awake with the square of m_DetectionDistance.
    /// </summary>
    float m_SqDetectionDistance = 20f;

    /// <summary>
    /// Ready only once strictly more than the cooldown has passed: last dodge at 3.0 with cooldown
    /// 0.2 means ready after 3.2.
    /// </summary>
    bool IsDodgeReady => m_DodgeCoolDown < Time.unscaledTime - m_LastDodgeTime;

    void Awake()
    {
        ResetDetector();
        m_SqDetectionDistance = Mathf.Pow(m_DetectionDistance, 2);
        m_Player = GetComponent<Player>();
        m_Player.OnStateChange += OnStateChanged;
    }

    void OnStateChanged(MoveState _NewState)
    {
        if (_NewState != MoveState.BallHolder)
        {
            ResetDetector();
        }
    }

    void ResetDetector()
    {
        m_ClosePlayers = new List<Player>();

        m_LastFrameClosePlayers = new List<Player>();
    }

    void Update()
    {
        if (!IsDodgeReady)
        {
            return;
        }

        if(m_Player.State == MoveState.BallHolder)
        {
            m_ClosePlayers = BehaviourMethods.GetOpponentsWithinDistanceFromTarget(m_Player, m_SqDetectionDistance);
            m_ClosePlayers = BehaviourMethods.FilterFrontOpponents(m_ClosePlayers, m_Player);
            
            // A drop in count, e.g. 2 opponents then 1, counts as a dodge. The reset empties both
            // lists, so the next frame compares against zero and cannot fire until a later drop.
            if(m_LastFrameClosePlayers.Count > m_ClosePlayers.Count)
            {
                m_LastDodgeTime  = Time.unscaledTime;
                OnDodge.Invoke(m_Player);
                ResetDetector();
            }

            m_LastFrameClosePlayers = m_ClosePlayers;
        }
    }
}
