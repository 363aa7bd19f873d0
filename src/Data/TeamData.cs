using UnityEngine;

/// <summary>
/// An opponent tier, picked by TeamGenerator.DefineTeam: the name shown in debug and the movement and
/// behaviour tuning of team B's computer players for the match.
/// </summary>
public class TeamData : ScriptableObject
{
    public string               m_TeamName;
    public MovementCaracData    m_MovementCaracs;
    public BehaviourCaracsData  m_BehaviourCaracs;
}
