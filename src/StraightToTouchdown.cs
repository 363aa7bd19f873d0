/*
 * AI state that runs the player straight toward the opponents' end of the pitch.
 */
using UnityEngine;

public class StraightToTouchdown : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;
    private float m_TouchDownOffset = 25f;

    public StraightToTouchdown(Player _Player)
    {
        m_Player = _Player;
        m_Ball = SingletonMB<Ball>.Instance;
    }

    public override Vector2 DefineDirection()
    {
        var _Target = TouchDownPosition(m_Player.Team);
        var _Direction = (_Target - m_Player.transform.position).normalized;
        return new Vector2(_Direction.x, _Direction.z);
    }

    private Vector3 TouchDownPosition(Team _Team)
    {
        // The target sits 25 units beyond the pitch end, at +z for Team A and -z for any other
        // team, at the player's own x, so the movement runs purely along z.
        var _Z = m_Player.Team == Team.A ? m_Ball.m_PitchSizeZ + m_TouchDownOffset : -m_Ball.m_PitchSizeZ - m_TouchDownOffset;
        return new Vector3(m_Player.transform.position.x, 0, _Z);
    }
}
