/*
 * Ball-carrier behaviour. If any player remains within detection range after the player's own team
 * is filtered out, the player steers away from the nearest one on the delayer's schedule.
 * Otherwise it runs straight at the nearest touchdown position, with no reaction delay.
 */
using UnityEngine;

public class DodgeNearestToSelf : BehaviourState
{
    private Ball            m_Ball;
    private Player          m_Player;
    private UpdateDelayer   m_Delayer;

    private float           m_SqDetectionDistance;
    
    public DodgeNearestToSelf(Player _Player, DodgeNearestToSelfCaracs _Caracs)
    {
        m_Delayer               = new UpdateDelayer(_Caracs.m_ReactionTime);
        // The distance is stored squared so it can be compared with squared distances without a
        // square root; for example, 10 becomes 100.
        m_SqDetectionDistance   = Mathf.Pow(_Caracs.m_DetectionDistance, 2);
        m_Ball                  = SingletonMB<Ball>.Instance;
        
        m_Player                = _Player;
    }

    public override Vector2 DefineDirection()
    {
        var inRangePlayers  = BehaviourMethods.GetPlayersWithinDistanceFromTarget(m_Player.transform,
                                                                         m_SqDetectionDistance, m_Player.transform);

        inRangePlayers = BehaviourMethods.RemovePlayersFromTeam(m_Player.Team, inRangePlayers);
        Vector3 avoidTo;

        if (inRangePlayers.Count > 0)
        {
            m_Delayer.Update(() =>
            {
                var nearest = BehaviourMethods.GetNearestFromTarget(inRangePlayers, m_Player.transform);
                // Flat() flattens the target position before it is passed to PlayerAvoidTarget.
                avoidTo = nearest.transform.position.Flat();

                m_Delayer.m_LastDirection = BehaviourMethods.PlayerAvoidTarget(m_Player, avoidTo);
            });
            
            
            // While opponents are in range, the stored direction is returned even on calls where
            // the delayer did not run the lambda.
            return m_Delayer.m_LastDirection;
        }

        avoidTo = BehaviourMethods.GetNearestTouchdownPosition(m_Player, m_Ball);

        return BehaviourMethods.PlayerMoveTowardsTarget(m_Player, avoidTo);
    }
}
