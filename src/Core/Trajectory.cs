using UnityEngine;

public static class Trajectory
{
    /// <summary>
    /// First-order intercept: the point where a shot leaving the shooter at _ShotSpeed (on top of the
    /// shooter's own velocity) meets a target moving at constant velocity. Velocities and speed share
    /// one time unit. Without a solution the target's current position is returned.
    /// </summary>
    public static Vector3 FirstOrderIntercept(Vector3 _ShooterPosition, Vector3 _ShooterVelocity, float _ShotSpeed,
                                              Vector3 _TargetPosition, Vector3 _TargetVelocity)
    {
        Vector3 l_RelativePosition = _TargetPosition - _ShooterPosition;
        Vector3 l_RelativeVelocity = _TargetVelocity - _ShooterVelocity;
        float   l_Time             = FirstOrderInterceptTime(_ShotSpeed, l_RelativePosition, l_RelativeVelocity);
        return _TargetPosition + l_RelativeVelocity * l_Time;
    }

    /// <summary>
    /// Smallest time t >= 0 with |P + V t| = _ShotSpeed * t, i.e. the root of
    /// (V.V - s^2) t^2 + 2 (V.P) t + P.P = 0; 0 when there is none.
    /// </summary>
    private static float FirstOrderInterceptTime(float _ShotSpeed, Vector3 _RelativePosition, Vector3 _RelativeVelocity)
    {
        float l_VelocitySqr = _RelativeVelocity.sqrMagnitude;
        if (l_VelocitySqr < 0.001f)
            return 0f;

        float a = l_VelocitySqr - _ShotSpeed * _ShotSpeed;
        float b = 2f * Vector3.Dot(_RelativeVelocity, _RelativePosition);
        float c = _RelativePosition.sqrMagnitude;

        // Shot as fast as the target: the equation is linear.
        if (Mathf.Abs(a) < 0.001f)
        {
            if (Mathf.Abs(b) < 0.001f)
                return 0f;
            return Mathf.Max(-c / b, 0f);
        }

        float l_Discriminant = b * b - 4f * a * c;
        if (l_Discriminant < 0f)
            return 0f;
        if (l_Discriminant == 0f)
            return Mathf.Max(-b / (2f * a), 0f);

        float l_Root = Mathf.Sqrt(l_Discriminant);
        float t1     = (-b + l_Root) / (2f * a);
        float t2     = (-b - l_Root) / (2f * a);
        if (t1 > 0f)
            return t2 > 0f ? Mathf.Min(t1, t2) : t1;
        return Mathf.Max(t2, 0f);
    }
}
