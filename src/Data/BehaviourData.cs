using UnityEngine;

/// <summary>
/// The behaviour a computer player takes in each ball situation (BehaviourState.DefineBehaviourState).
/// </summary>
public class BehaviourData : ScriptableObject
{
    public BState m_NeutralBehaviour;
    public BState m_BallHolderBehaviour;
    public BState m_SupportHolderBehaviour;
    public BState m_DefenceBehaviour;
}
