/*
 * AI state for a teammate of the ball holder. It chases a nearby opponent; otherwise it moves
 * toward the ball, and steers away from the ball once inside a protection radius while the ball is
 * held.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbitBallHolder : BehaviourState
{
    private List<Player> m_OpponentPlayers;
    private Player m_Player;
    private Ball m_Ball;
    private UpdateDelayer m_Delayer;
    private float m_ProtectionRadius = 20f;
    private float m_OpponentSqrDistanceDetection = 300f;

    public OrbitBallHolder(Player _Player, List<Player> _OpponentPlayers)
    {
        var minRadius = 20f;
        var maxRadius = 25f;
        m_Delayer = new UpdateDelayer(0.2f);
        // Each instance gets its own radius between 20 and 25.
        m_ProtectionRadius = Random.Range(minRadius, maxRadius);
        m_Player = _Player;
        m_Ball = SingletonMB<Ball>.Instance;
        m_OpponentPlayers = _OpponentPlayers;
    }

    public override Vector2 DefineDirection()
    {
        // Distances are measured from a point 30 units behind the player, not from the player
        // itself.
        var _Position = m_Player.transform.position + m_Player.transform.forward * -30f;
        var nearestOpponent = BehaviourMethods.GetNearestFromTarget(m_OpponentPlayers, _Position);
        var _OpponentSqrDistance = nearestOpponent.SqrDistanceFrom(_Position);
        // The threshold is compared with SqrDistanceFrom's result, so 300 only reads as a squared
        // distance if that helper returns one.
        if (_OpponentSqrDistance < m_OpponentSqrDistanceDetection)
        {
            // Chasing a close opponent takes priority over the rest of the logic.
            return BehaviourMethods.PlayerMoveTowardsTarget(m_Player, nearestOpponent.transform);
        }

        var _Direction = Vector2.zero;
        var _BallPosition = m_Ball.transform.position;
        var _ToBall = (_BallPosition - _Position).normalized;
        var _Distance = Vector3.Distance(_Position, _BallPosition);

        if (_Distance < m_ProtectionRadius && m_Ball.Holder != null)
        {
            var _HolderForward = m_Ball.Holder.transform.forward;
            // Pointing away from the ball and adding the holder's facing steers the player off the
            // ball and in the holder's direction of travel.
            var _CorrectedDirection = (-_ToBall + _HolderForward).normalized;

            // The 3D x and z map onto the 2D x and y.
            _Direction.x = _CorrectedDirection.x;
            _Direction.y = _CorrectedDirection.z;
        }
        else
        {
            _Direction.x = _ToBall.x;
            _Direction.y = _ToBall.z;
        }
        return _Direction;
    }
}
