using UnityEngine;

/// <summary>
/// The pools TeamRandomizer picks a computer player's behaviour and characteristics from.
/// </summary>
public class RandomTeam : ScriptableObject
{
    public BehaviourData[]  m_TeamBehaviours;
    public CharacterData[]  m_TeamCaracs;
}
