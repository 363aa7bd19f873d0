/*
 * Holds a velocity split into a steering part and a bump part, and sums the two into this frame's
 * displacement.
 */
using UnityEngine;

public struct Velocity
{
    public float Speed, BumpSpeed;
    public Vector3 Direction, BumpDirection;

    public Velocity(float _Speed, float _BumpSpeed, Vector3 _Direction, Vector3 _BumpDirection)
    {
        Speed = _Speed;
        BumpSpeed = _BumpSpeed;
        Direction = _Direction;
        BumpDirection = _BumpDirection;
    }

    public Vector3 Value
    {
        // Each direction is scaled by its own speed and the sum by Time.deltaTime. For example,
        // Speed 2 along X with no bump at deltaTime 0.5 gives (1,0,0).
        get { return (Direction * Speed + BumpDirection * BumpSpeed) * Time.deltaTime; }
    }
}
