/*
 * Supplies per-team data for players: a human always gets the one user character data, while AI
 * players get a random behaviour or character from their team's RandomTeam, and any team other
 * than A uses team B's lists.
 */
using UnityEngine;

public class TeamRandomizer : MonoBehaviour
{
    [SerializeField] private CharacterData m_UserCaracs = default;
    [SerializeField] private RandomTeam m_RandomTeamA = default;
    [SerializeField] private RandomTeam m_RandomTeamB = default;

    public BehaviourData DefineIABehaviour(Team _Team)
    {
        // Integer Random.Range excludes its upper bound, so every array index can be picked.
        return _Team == Team.A ?
            m_RandomTeamA.m_TeamBehaviours[Random.Range(0, m_RandomTeamA.m_TeamBehaviours.Length)] :
            m_RandomTeamB.m_TeamBehaviours[Random.Range(0, m_RandomTeamB.m_TeamBehaviours.Length)];
    }

    public CharacterData DefineCharacterData(Team _Team, PlayerType _PlayerType)
    {
        if (_PlayerType == PlayerType.Human)
            return m_UserCaracs;

        return _Team == Team.A ?
            m_RandomTeamA.m_TeamCaracs[Random.Range(0, m_RandomTeamA.m_TeamCaracs.Length)] :
            m_RandomTeamB.m_TeamCaracs[Random.Range(0, m_RandomTeamB.m_TeamCaracs.Length)];
    }
}
