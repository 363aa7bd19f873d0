/*
 * Throttles a callback so that Update runs it at most once per delay window, timed with Unity's
 * Time.time. The parameterless constructor uses a 0.5 second delay.
 */
using System;
using UnityEngine;

public class UpdateDelayer
{
    private readonly float m_UpdateDelay;
    private float m_LastUpdateTime;

    public Vector2 m_LastDirection;

    public UpdateDelayer()
    {
        m_UpdateDelay = 0.5f;
    }

    public UpdateDelayer(float _UpdateDelay)
    {
        m_LastDirection = Vector2.zero;
        m_UpdateDelay = _UpdateDelay;
    }

    private bool IsUpdateReady
    {
        // The comparison is strict, and the last update time starts at 0, so nothing fires until
        // Time.time passes the delay.
        get { return Time.time - m_LastUpdateTime > m_UpdateDelay; }
    }

    public void Update(Action _Action)
    {
        if(!IsUpdateReady)
            return;
        m_LastUpdateTime = Time.time;
        _Action();
    }
}
