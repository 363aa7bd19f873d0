using System;
using UnityEngine;

/// <summary>
/// Tuning of the computer behaviours; reaction times in seconds, distances in units.
/// </summary>
public class BehaviourCaracsData : ScriptableObject
{
    public BumpNearestToBallCaracs      m_BumpNearestToBall;
    public PredictRushBallHolderCaracs  m_PredictRushBallHolder;
    public DodgeNearestToSelfCaracs     m_DodgeNearestToSelf;
    public StraightToBallCarac          m_StraightToBall;
    public DefendTouchDownCarac         m_DefendTouchDown;
}

[Serializable]
public class BumpNearestToBallCaracs
{
    public float m_ReactionTime;
}

[Serializable]
public class PredictRushBallHolderCaracs
{
    /// <summary>
    /// How far past the predicted intercept the rush runs.
    /// </summary>
    public float m_RushStopDistance;
}

[Serializable]
public class DodgeNearestToSelfCaracs
{
    public float m_ReactionTime;
    public float m_DetectionDistance;
}

[Serializable]
public class StraightToBallCarac
{
    public float m_ReactionTime;
}

[Serializable]
public class DefendTouchDownCarac
{
    public float m_ReactionTime;
    /// <summary>
    /// Range of the random distance kept goal-side of the ball.
    /// </summary>
    public float m_BallOffSetMin;
    public float m_BallOffSetMax;
    /// <summary>
    /// Range of the random depth from the own line within which the defender tracks the ball.
    /// </summary>
    public float m_TouchDownOffsetMin;
    public float m_TouchDownOffsetMax;
}
