/*
 * Steers toward the opponent nearest the ball, blended with the separation direction so the player
 * keeps distance from others. The delayer, built with the reaction time, decides when the lambda
 * recomputes m_LastDirection. DefineDirection returns the stored direction on every call, whether
 * or not the lambda ran.
 */
using System.Collections.Generic;
using UnityEngine;

public class BumpNearestToBall : BehaviourState
{
    private Ball            m_Ball;
    private Player          m_Player;
    private List<Player>    m_OpponentPlayers;

    private UpdateDelayer   m_Delayer;
    
    public BumpNearestToBall(Player _Player, List<Player> _OpponentPlayers, BumpNearestToBallCaracs _Caracs)
    {
        m_Delayer           = new UpdateDelayer(_Caracs.m_ReactionTime);

        m_Ball              = SingletonMB<Ball>.Instance;
        m_Player            = _Player;
        m_OpponentPlayers   = _OpponentPlayers;
    }

    public override Vector2 DefineDirection()
    {
        m_Delayer.Update(() =>
        {
            Player nearestOpponent  = BehaviourMethods.GetNearestFromTarget(m_OpponentPlayers, m_Ball.transform);
            Vector2 separationDirection  = BehaviourMethods.SeparationDirection(m_Player);
            Vector2 moveDirection = BehaviourMethods.PlayerMoveTowardsTarget(m_Player, nearestOpponent.transform);
            m_Delayer.m_LastDirection = BehaviourMethods.AverageDirection(moveDirection, separationDirection);
        });

        return m_Delayer.m_LastDirection;
    }
}
