/*
 * AI state that steers straight at the ball, blended with BehaviourMethods.SeparationDirection.
 */
using UnityEngine;

public class StraightToBall : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;
    private UpdateDelayer m_Delayer;

    public StraightToBall(Player _Player, StraightToBallCarac _Caracs)
    {
        m_Delayer = new UpdateDelayer(_Caracs.m_ReactionTime);
        m_Player = _Player;
        m_Ball = SingletonMB<Ball>.Instance;
    }

    public override Vector2 DefineDirection()
    {
        // Every call returns the cached m_LastDirection; only this callback, passed to an
        // UpdateDelayer built with the reaction time, refreshes it.
        m_Delayer.Update(() => {
            //MoveTowards
            m_Delayer.m_LastDirection = BehaviourMethods.PlayerMoveTowardsTarget(m_Player, m_Ball.transform);
            
            //Separation
            var _SeparationDirection = BehaviourMethods.SeparationDirection(m_Player);
            // Averages the ball-seeking direction with the separation direction.
            m_Delayer.m_LastDirection = BehaviourMethods.AverageDirection(new[] { m_Delayer.m_LastDirection, _SeparationDirection });
        });

        return m_Delayer.m_LastDirection;
    }
}
