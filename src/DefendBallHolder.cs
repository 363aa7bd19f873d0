/*
 * Guards the ball holder. A defender closer to the ball than its protection radius copies the
 * holder's facing on the XZ plane. Otherwise it heads for a point ahead of the ball. Either result
 * is averaged with the separation direction.
 */
using UnityEngine;

public class DefendBallHolder: BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;

    /// <summary>
    /// Both initial values are replaced in the constructor: the radius becomes a random value from
    /// 10 to 30, and the forward offset becomes 25.
    /// </summary>
    private float m_ProtectionRadius = 50;
    private float m_ProtectionForward = 50;

    public DefendBallHolder(Player _Player)
    {
        float minRadius = 10;
        float maxRadius = 30;
        m_ProtectionForward = 25;

        m_ProtectionRadius = Random.Range(minRadius, maxRadius);

        m_Player = _Player;
        m_Ball = SingletonMB<Ball>.Instance;
    }

    public override Vector2 DefineDirection()
    {
        Vector2 direction = Vector2.zero;

        Vector3 ballPos = m_Ball.transform.position;
        var playerPos = m_Player.transform.position;
        // Requires the ball to have a holder, since Holder is dereferenced unconditionally.
        var holderForward = m_Ball.Holder.transform.forward;

        if (Vector3.Distance(playerPos, ballPos) < m_ProtectionRadius)
        {
            direction.x = holderForward.x;
            direction.y = holderForward.z;
        }
        else
        {
            // Example: with the ball at the origin and the holder facing +Z, the target point is
            // (0, 0, 25).
            Vector3 aheadOfBall = ballPos + holderForward * m_ProtectionForward;
            Vector3 dirToAheadOfBall = (aheadOfBall - playerPos).normalized;

            direction.x = dirToAheadOfBall.x;
            direction.y = dirToAheadOfBall.z;
        }

        Vector2 separation = BehaviourMethods.SeparationDirection(m_Player);
            return BehaviourMethods.AverageDirection(separation, direction);
    }
}
