using System;
using UnityEngine;

/// <summary>
/// A runner's characteristics, given to MoveSystem.Initialize. Speeds in units per second,
/// accelerations in units per second squared, angular speeds in degrees per second.
/// </summary>
public class CharacterData : ScriptableObject
{
    public MovementCaracData    m_MovementCaracs;
    public BumpCaracData        m_BumpCaracs;
    public StateDurationData    m_StateDurationCaracs;
    public StateTransitionData  m_StateTransitionCaracs;
    public BoosterData          m_DodgeBoosterData;
    public BoosterData          m_BumpBoosterData;
}

[Serializable]
public class MovementCaracData
{
    public float m_MaxSpeed;
    public float m_Acceleration;
    public float m_Deceleration;
    /// <summary>
    /// Turn rate limits: the body turns faster when slow (PhysicBody.AngularSpeed).
    /// </summary>
    public float m_AngularSpeedMin;
    public float m_AngularSpeedMax;
    public float m_MaxSpeedWithBall;
    public float m_AccelerationWithBall;
    public float m_AngularSpeedWithBall;
}

/// <summary>
/// Knock-back speeds given to a tackled body.
/// </summary>
[Serializable]
public class BumpCaracData
{
    public float m_LightBumpStrength;
    public float m_StrongBumpStrength;
}

/// <summary>
/// Seconds before a knocked-down runner gets back to Run.
/// </summary>
[Serializable]
public class StateDurationData
{
    public float m_BumpDuration;
    public float m_RagDollDuration;
}

/// <summary>
/// Speed thresholds of the move states: Idle up to m_IdleSpeed, Run up to m_SprintSpeed, Sprint above.
/// </summary>
[Serializable]
public class StateTransitionData
{
    public float m_IdleSpeed;
    public float m_SprintSpeed;
}

/// <summary>
/// A booster sets the body's speed to m_Speed when it fires, if active.
/// </summary>
[Serializable]
public class BoosterData
{
    public float m_Speed;
    public bool  m_IsBoostActive;
}
