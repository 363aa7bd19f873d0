/*
 * AI state that normally heads for the ball. When it is 100 to 200 units away, it commits to a
 * rush toward a predicted interception point extended by the configured stop distance. It returns
 * to heading for the ball only after reaching that target.
 */
using UnityEngine;

public class PredictRushBallHolder : BehaviourState
{
    private Ball m_Ball;
    private Player m_Player;
    private Vector3 m_Target;
    private bool m_IsRushing;
    private float m_RushDistanceMin = 100f;
    private float m_RushDistanceMax = 200f;
    private float m_TargetDistanceTolerance = 2f;
    private float m_DistanceArret = 80f;

    public PredictRushBallHolder(Player _Player, PredictRushBallHolderCaracs _Caracs)
    {
        m_Ball = SingletonMB<Ball>.Instance;
        m_Player = _Player;
        // Replaces the default 80 with the value from the caracs.
        m_DistanceArret = _Caracs.m_RushStopDistance;
    }

    public override Vector2 DefineDirection()
    {
        var _Distance = Vector3.Distance(m_Ball.transform.position.Flat(), m_Player.transform.position.Flat());
        // A target is chosen once per rush; changes in distance during the rush do not cancel it.
        var _ReadyToRush = _Distance < m_RushDistanceMax && _Distance > m_RushDistanceMin && !m_IsRushing;

        if (_ReadyToRush)
        {
            m_IsRushing = true;
            m_Target = DefineTarget();
        }

        if (m_IsRushing)
        {
            if (!IsNextToTarget())
            {
                var _Direction = (m_Target - m_Player.transform.position.Flat()).normalized;
                return new Vector2(_Direction.x, _Direction.z);
            }
            else
            {
                m_IsRushing = false;
                return BallDirection();
            }
        }
        else
        {
           return BallDirection();
        }
    }

    private Vector2 BallDirection()
    {
        var _Direction = (m_Ball.transform.position.Flat() - m_Player.transform.position.Flat()).normalized;
        return new Vector2(_Direction.x, _Direction.z);
    }

    private Vector3 DefineTarget()
    {
        var _PlayerVelocity = m_Player.m_MoveSystem.m_PhysicBody.Velocity;
        // Reads the holder's velocity, so this relies on the ball having a holder when a rush
        // starts.
        var _BallHolderVelocity = m_Ball.Holder.m_MoveSystem.m_PhysicBody.Velocity;

        var _InterceptPosition = Trajectory.FirstOrderIntercept(
            m_Player.transform.position.Flat(),
            _PlayerVelocity.Flat(),
            _PlayerVelocity.magnitude,
            m_Ball.transform.position.Flat(),
            _BallHolderVelocity.Flat()
        );

        var _Direction = (_InterceptPosition.Flat() - m_Player.transform.position.Flat()).normalized;

        // Overshoots along the approach line: a player at the origin with an intercept at (0,0,50)
        // and a stop distance of 80 gets (0,0,130).
        var _Target = _InterceptPosition.Flat() + _Direction * m_DistanceArret;

        return _Target;
    }

    private bool IsNextToTarget()
    {
        var _Distance = Vector3.Distance(m_Target.Flat(), m_Player.transform.position.Flat());
        // The rush ends within 2 units on the ground plane.
        return _Distance < m_TargetDistanceTolerance;
    }
}
