/*
 * Moves a defender between the ball and its own touchdown zone; Y in the result is pitch Z. Team A
 * defends the negative-Z end and team B the positive end. X always follows the ball. Y follows the
 * ball near the player's own end, turns toward that end when the player is not yet goal-side of
 * the ball, and otherwise keeps its previous value.
 */
using UnityEngine;

public class DefendTouchDown : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;

    private UpdateDelayer m_Delayer;
    
    private float m_BallOffset = 50f;
    private float m_TouchDownOffset = 150f;

    public DefendTouchDown(Player _Player, DefendTouchDownCarac _Caracs)
    {
        m_Delayer           = new UpdateDelayer(_Caracs.m_ReactionTime);

        float minBallOffset = _Caracs.m_BallOffSetMin;
        float maxBallOffset = _Caracs.m_BallOffSetMax;

        float minTouchdownOffset = _Caracs.m_TouchDownOffsetMin;
        float maxTouchdownOffset = _Caracs.m_TouchDownOffsetMax;

        // The random offsets give each defender its own spacing from the ball and from the
        // touchdown line.
        m_BallOffset = Random.Range(minBallOffset, maxBallOffset);
        m_TouchDownOffset = Random.Range(minTouchdownOffset, maxTouchdownOffset);

        m_Player = _Player;
        m_Ball = SingletonMB<Ball>.Instance;
    }

    public override Vector2 DefineDirection()
    {
        m_Delayer.Update(() =>
        {
            Vector2 playerPos = new Vector2(m_Player.transform.position.x, m_Player.transform.position.z);
            Vector2 ballPos = new Vector2(m_Ball.transform.position.x, m_Ball.transform.position.z);

            Vector2 directionToBall = (ballPos - playerPos).normalized;

            // The direction is not renormalised, so its length can exceed 1 when a fixed Y of ±1
            // is combined with a ball-facing X.
            if (IsCloseToTouchdown(m_Player.Team) == true)
            {
                // Near its own end the defender tracks the ball's Z as well as its X, instead of
                // retreating further.
                m_Delayer.m_LastDirection.y = directionToBall.y;
            }
            else if (IsBetweenBallAndTouchdown(m_Player.Team) == false)
            {
                // When no branch matches, Y keeps its last value from an earlier call, which
                // starts at zero.
                m_Delayer.m_LastDirection.y = m_Player.Team == Team.A ? -1f : 1f;
            }

            m_Delayer.m_LastDirection.x = directionToBall.x;
        });

        return m_Delayer.m_LastDirection;
    }

    private bool IsCloseToTouchdown(Team _Team)
    {
        if (_Team == Team.A)
        {
            // Example for team A: with pitch size 300 and offset 150, any Z below -150 counts as
            // close to the touchdown.
            return m_Player.transform.position.z < -m_Ball.m_PitchSizeZ + m_TouchDownOffset;
        }

        return m_Player.transform.position.z > m_Ball.m_PitchSizeZ - m_TouchDownOffset;
    }

    private bool IsBetweenBallAndTouchdown(Team _Team)
    {
        if (_Team == Team.A)
        {
            // Team A is goal-side only when its Z is more than m_BallOffset below the ball's Z.
            return m_Player.transform.position.z < m_Ball.transform.position.z - m_BallOffset;
        }

        return m_Player.transform.position.z > m_Ball.transform.position.z + m_BallOffset;
    }
}
