/*
 * Keeps one behaviour object per BState and tracks which one is current. The constructor creates
 * only StandBy and leaves every other entry null. Initialize must run before any other state is
 * used: it builds each behaviour from the player and its tuning data, then gives all of them the
 * ally list. Setting State raises OnStateChanged only when the new object is a different
 * reference.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BehaviourStateFSM
{
    public Dictionary<BState, BehaviourState>   States;

    public UnityAction<BehaviourState>          OnStateChanged = delegate { };

    private BehaviourState m_CurrentState;

    public BehaviourStateFSM()
    {
        States = new Dictionary<BState, BehaviourState>
        {
            { BState.StandBy, new StandBy() },
            { BState.BumpNearestToBall, null},
            { BState.PredictRushBallHolder, null},
            { BState.DodgeNearestToSelf, null},
            { BState.StraightToTouchdown, null },
            { BState.StraightToBall, null },
            { BState.DefendTouchDown, null},
            { BState.DefendBallHolder, null },
            { BState.OrbitingBallHolder, null }
        };

        // StandBy is the current state from construction, so State is never null even before
        // Initialize runs.
        m_CurrentState = States[BState.StandBy];        
    }

    public void Initialize(Player _Player, BehaviourCaracsData _CaracsData)
    {
        PlayerManager playerManager = SingletonMB<PlayerManager>.Instance;
        
        List<Player> allyPlayers = playerManager.GetPlayersFrom(_Player.Team);
        // Any team other than A maps to A here, so a player on Team.None gets team A as its
        // opponents.
        List<Player> opponentPlayers = playerManager.GetPlayersFrom(_Player.Team == Team.A ? Team.B : Team.A);
        
        States[BState.BumpNearestToBall]        = new BumpNearestToBall(_Player, opponentPlayers,
                                                                        _CaracsData.m_BumpNearestToBall);
        States[BState.PredictRushBallHolder]    = new PredictRushBallHolder(_Player,
                                                                            _CaracsData.m_PredictRushBallHolder);
        States[BState.DodgeNearestToSelf]       = new DodgeNearestToSelf(_Player,
                                                                         _CaracsData.m_DodgeNearestToSelf);
        States[BState.StraightToBall]           = new StraightToBall(_Player, _CaracsData.m_StraightToBall);
        States[BState.StraightToTouchdown]      = new StraightToTouchdown(_Player);
        States[BState.DefendTouchDown]          = new DefendTouchDown(_Player, _CaracsData.m_DefendTouchDown);
        States[BState.DefendBallHolder]         = new DefendBallHolder(_Player);
        States[BState.OrbitingBallHolder]       = new OrbitBallHolder(_Player, opponentPlayers);

        // Every entry must be non-null by this point, because a null value left in the dictionary
        // would throw on SetAllyPlayers.
        for (int i = 0; i < States.Count; i++)
        {
           States.ElementAt(i).Value.SetAllyPlayers(allyPlayers);
        }
    }

    public BehaviourState State
    {
        get { return m_CurrentState; }
        set
        {
            // The event fires before m_CurrentState is overwritten, so State still returns the
            // previous behaviour inside handlers.
            if (value != m_CurrentState)
            {
                OnStateChanged(value);
            }

            m_CurrentState  = value;
        }
    }
}
