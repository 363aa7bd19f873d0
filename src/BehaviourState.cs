/*
 * Base for AI movement behaviours: subclasses turn the scene into a planar steering direction in
 * DefineDirection. DefineBehaviourState chooses the neutral behaviour when no team has the ball,
 * the holder or support behaviour when the player's own team has it, and the defence behaviour
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BehaviourState
{
    protected List<Player> m_AllyPlayers;

    public abstract Vector2 DefineDirection();

    public void SetAllyPlayers(List<Player> _AllyPlayers)
    {
        m_AllyPlayers   = _AllyPlayers;
    }

    public BState DefineBehaviourState(Team _PlayerTeam, Team _BallTeam, bool _IsHolder, BehaviourData _Data)
    {
        //Neutral
        if (_BallTeam == Team.None)
            return _Data.m_NeutralBehaviour;

        //Attacking
        if (_BallTeam == _PlayerTeam)
            return _IsHolder ? _Data.m_BallHolderBehaviour : _Data.m_SupportHolderBehaviour;
        
        //Defending
        return _Data.m_DefenceBehaviour;
    }
}
