/*
 * Holds a fixed boost speed for one physics body; when enabled, Active sets the body's speed to it
 * and raises OnBoosterActivated. The player type is read from the body's player once, at
 * construction.
 */
using UnityEngine;
using UnityEngine.Events;

public class Booster
{
    PlayerType m_PlayerType;
    PhysicBody m_PhysicBody;
    bool m_IsActive;
    float m_BoostSpeed;

    public UnityAction OnBoosterActivated = () => { };

    public Booster(PhysicBody _PhysicBody, float _BoostSpeed, bool _IsActive)
    {
        PlayerType = _PhysicBody.Player.PlayerType;
        m_PhysicBody = _PhysicBody;
        IsActive = _IsActive;
        m_BoostSpeed = _BoostSpeed;
    }

    public bool IsActive
    {
        get => m_IsActive;
        set => m_IsActive = value;
    }    

    public PlayerType PlayerType
    {
        get => m_PlayerType;
        set => m_PlayerType = value;
    }

    /// <summary>
    /// While IsActive is false neither the speed nor the event changes. Speed is assigned, not
    /// added, so a body already faster than the boost speed is slowed down to it.
    /// </summary>
    public void Active()
    {
        if (IsActive)
        {
            m_PhysicBody.Speed = m_BoostSpeed;
            OnBoosterActivated.Invoke();
        }
    }
}
