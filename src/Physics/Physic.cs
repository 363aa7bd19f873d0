using UnityEngine;

/// <summary>
/// The movement steps of a PhysicBody, run in its FixedUpdate, and the building of collision data.
/// </summary>
public static class Physic
{
    private const float c_MinSqrDirection = 0.0001f;

    /// <summary>
    /// Turns the body about the vertical axis toward its DesiredDirection, at most AngularSpeed
    /// degrees per second, while rotation is active. A zero desired direction keeps the heading.
    /// </summary>
    public static void Rotate(PhysicBody _Body)
    {
        if (!_Body.RotationActive)
            return;

        Vector3 l_Desired = _Body.DesiredDirection.Flat();
        if (l_Desired.sqrMagnitude < c_MinSqrDirection)
            return;

        Transform l_Transform = _Body.transform;
        Vector3   l_Forward   = l_Transform.forward;
        float     l_Current   = Mathf.Atan2(l_Forward.x, l_Forward.z) * Mathf.Rad2Deg;
        float     l_Target    = Mathf.Atan2(l_Desired.x, l_Desired.z) * Mathf.Rad2Deg;
        float     l_Delta     = Mathf.DeltaAngle(l_Current, l_Target);
        float     l_MaxStep   = _Body.AngularSpeed * Time.deltaTime;

        l_Transform.rotation = Quaternion.Euler(0f, l_Current + Mathf.Clamp(l_Delta, -l_MaxStep, l_MaxStep), 0f);
    }

    /// <summary>
    /// Brings Speed toward DesiredSpeed (Acceleration when below it, Deceleration when above, e.g. after
    /// a boost or on release) and moves the body by its Velocity, while movement is active.
    /// </summary>
    public static void Move(PhysicBody _Body)
    {
        if (!_Body.MovementActive)
            return;

        float l_Speed   = _Body.Speed;
        float l_Desired = _Body.DesiredSpeed;
        if (l_Speed < l_Desired)
            l_Speed = Mathf.Min(l_Speed + _Body.Acceleration * Time.deltaTime, l_Desired);
        else if (l_Speed > l_Desired)
            l_Speed = Mathf.Max(l_Speed - _Body.Deceleration * Time.deltaTime, l_Desired);
        _Body.Speed = l_Speed;

        // Velocity is already scaled by deltaTime.
        _Body.transform.position += _Body.Velocity;
    }

    /// <summary>
    /// The contact seen from playerController, with collided as the other side.
    /// </summary>
    public static CollisionData CreateCollisionData(PhysicBody playerController, PhysicBody collided, Vector3 collisionPoint, Vector3 velocity)
    {
        Player l_This  = playerController.Player;
        Player l_Other = collided.Player;

        return new CollisionData
        {
            ThisPlayer          = CreatePlayerInfo(playerController, collided),
            CollidedPlayer      = CreatePlayerInfo(collided, playerController),
            CollisionPoint      = collisionPoint,
            Velocity            = velocity,
            IsAllyCollision     = l_This.Team == l_Other.Team,
            IsHumanCollision    = l_Other.PlayerType == PlayerType.Human,
        };
    }

    private static CollisionData.PlayerInfo CreatePlayerInfo(PhysicBody _Body, PhysicBody _Other)
    {
        Vector3 l_Motion  = _Body.Direction * _Body.Speed;
        Vector3 l_ToOther = (_Other.transform.position - _Body.transform.position).Flat();

        return new CollisionData.PlayerInfo
        {
            State               = _Body.State,
            IsPlayerAttacking   = _Body.Speed > 0f && Vector3.Dot(l_Motion, l_ToOther) > 0f,
            IsBallHolder        = _Body.BallHolder,
            Velocity            = new Velocity(_Body.Speed, _Body.BumpSpeed, _Body.Direction, _Body.BumpDirection),
        };
    }
}
