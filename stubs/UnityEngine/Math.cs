// Stand-in for UnityEngine's math types: Vector2, Vector3, Quaternion, Mathf, Color and Random (Unity's conventions).
using System;
using System.Globalization;

namespace UnityEngine
{
    #region Vector2
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float _X, float _Y) { x = _X; y = _Y; }

        public static Vector2 zero  => new Vector2(0f, 0f);
        public static Vector2 one   => new Vector2(1f, 1f);
        public static Vector2 up    => new Vector2(0f, 1f);
        public static Vector2 down  => new Vector2(0f, -1f);
        public static Vector2 left  => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public float   magnitude    => (float)Math.Sqrt(x * x + y * y);
        public float   sqrMagnitude => x * x + y * y;
        public Vector2 normalized   { get { Vector2 l_V = this; l_V.Normalize(); return l_V; } }

        public void Normalize()
        {
            float l_Mag = magnitude;
            if (l_Mag > 1e-5f) { x /= l_Mag; y /= l_Mag; } else { x = 0f; y = 0f; }
        }

        public static float   Dot(Vector2 _A, Vector2 _B) => _A.x * _B.x + _A.y * _B.y;

        public static float Angle(Vector2 _From, Vector2 _To)
        {
            float l_Denominator = (float)Math.Sqrt(_From.sqrMagnitude * _To.sqrMagnitude);
            if (l_Denominator < 1e-15f) return 0f;
            float l_Dot = Mathf.Clamp(Dot(_From, _To) / l_Denominator, -1f, 1f);
            return (float)Math.Acos(l_Dot) * Mathf.Rad2Deg;
        }

        public static Vector2 operator +(Vector2 _A, Vector2 _B) => new Vector2(_A.x + _B.x, _A.y + _B.y);
        public static Vector2 operator -(Vector2 _A, Vector2 _B) => new Vector2(_A.x - _B.x, _A.y - _B.y);
        public static Vector2 operator *(Vector2 _A, float _D) => new Vector2(_A.x * _D, _A.y * _D);
        public static Vector2 operator /(Vector2 _A, float _D) => new Vector2(_A.x / _D, _A.y / _D);

        public static implicit operator Vector2(Vector3 _V) => new Vector2(_V.x, _V.y);
        public static implicit operator Vector3(Vector2 _V) => new Vector3(_V.x, _V.y, 0f);

        public bool Equals(Vector2 _Other) => x.Equals(_Other.x) && y.Equals(_Other.y);
        public override bool Equals(object _Other) => _Other is Vector2 l_V && Equals(l_V);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }
    #endregion

    #region Vector3
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _X, float _Y, float _Z) { x = _X; y = _Y; z = _Z; }

        public static Vector3 zero    => new Vector3(0f, 0f, 0f);
        public static Vector3 one     => new Vector3(1f, 1f, 1f);
        public static Vector3 up      => new Vector3(0f, 1f, 0f);
        public static Vector3 left    => new Vector3(-1f, 0f, 0f);
        public static Vector3 right   => new Vector3(1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 back    => new Vector3(0f, 0f, -1f);

        public float   magnitude    => (float)Math.Sqrt(x * x + y * y + z * z);
        public float   sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized   => Normalize(this);

        public static Vector3 Normalize(Vector3 _V)
        {
            float l_Mag = _V.magnitude;
            return l_Mag > 1e-5f ? _V / l_Mag : zero;
        }

        public static float   SqrMagnitude(Vector3 _V) => _V.sqrMagnitude;
        public static float   Distance(Vector3 _A, Vector3 _B) => (_A - _B).magnitude;
        public static float   Dot(Vector3 _A, Vector3 _B) => _A.x * _B.x + _A.y * _B.y + _A.z * _B.z;
        public static Vector3 Cross(Vector3 _A, Vector3 _B) => new Vector3(_A.y * _B.z - _A.z * _B.y, _A.z * _B.x - _A.x * _B.z, _A.x * _B.y - _A.y * _B.x);
        public static Vector3 Lerp(Vector3 _A, Vector3 _B, float _T) { _T = Mathf.Clamp01(_T); return _A + (_B - _A) * _T; }
        public static Vector3 Scale(Vector3 _A, Vector3 _B) => new Vector3(_A.x * _B.x, _A.y * _B.y, _A.z * _B.z);

        public static float Angle(Vector3 _From, Vector3 _To)
        {
            float l_Denominator = (float)Math.Sqrt(_From.sqrMagnitude * _To.sqrMagnitude);
            if (l_Denominator < 1e-15f) return 0f;
            float l_Dot = Mathf.Clamp(Dot(_From, _To) / l_Denominator, -1f, 1f);
            return (float)Math.Acos(l_Dot) * Mathf.Rad2Deg;
        }

        public static Vector3 operator +(Vector3 _A, Vector3 _B) => new Vector3(_A.x + _B.x, _A.y + _B.y, _A.z + _B.z);
        public static Vector3 operator -(Vector3 _A, Vector3 _B) => new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z);
        public static Vector3 operator -(Vector3 _A) => new Vector3(-_A.x, -_A.y, -_A.z);
        public static Vector3 operator *(Vector3 _A, float _D) => new Vector3(_A.x * _D, _A.y * _D, _A.z * _D);
        public static Vector3 operator /(Vector3 _A, float _D) => new Vector3(_A.x / _D, _A.y / _D, _A.z / _D);
        public static bool operator ==(Vector3 _A, Vector3 _B) => (_A - _B).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 _A, Vector3 _B) => !(_A == _B);

        public bool Equals(Vector3 _Other) => x.Equals(_Other.x) && y.Equals(_Other.y) && z.Equals(_Other.z);
        public override bool Equals(object _Other) => _Other is Vector3 l_V && Equals(l_V);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
    #endregion

    #region Quaternion
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _X, float _Y, float _Z, float _W) { x = _X; y = _Y; z = _Z; w = _W; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        public Quaternion normalized
        {
            get
            {
                float l_Mag = (float)Math.Sqrt(Dot(this, this));
                return l_Mag < float.Epsilon ? identity : new Quaternion(x / l_Mag, y / l_Mag, z / l_Mag, w / l_Mag);
            }
        }

        /// <summary>Unity's order: rotates around Z, then X, then Y (degrees).</summary>
        public static Quaternion Euler(float _X, float _Y, float _Z)
        {
            return AngleAxis(_Y, Vector3.up) * AngleAxis(_X, Vector3.right) * AngleAxis(_Z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 _Euler) => Euler(_Euler.x, _Euler.y, _Euler.z);

        public static Quaternion AngleAxis(float _Angle, Vector3 _Axis)
        {
            Vector3 l_Axis = _Axis.normalized;
            if (l_Axis.sqrMagnitude < 1e-10f) return identity;
            double l_Half = _Angle * Mathf.Deg2Rad * 0.5;
            float l_Sin = (float)Math.Sin(l_Half);
            return new Quaternion(l_Axis.x * l_Sin, l_Axis.y * l_Sin, l_Axis.z * l_Sin, (float)Math.Cos(l_Half));
        }

        public static Quaternion LookRotation(Vector3 _Forward) => LookRotation(_Forward, Vector3.up);

        public static Quaternion LookRotation(Vector3 _Forward, Vector3 _Up)
        {
            Vector3 l_Z = _Forward.normalized;
            // A zero forward returns identity without any message; Unity also gives identity but
            // logs that the viewing vector is zero.
            if (l_Z.sqrMagnitude < 1e-10f) return identity;
            Vector3 l_X = Vector3.Cross(_Up, l_Z);
            if (l_X.sqrMagnitude < 1e-10f)
            {
                // Up parallel to forward: any perpendicular right axis will do.
                l_X = Vector3.Cross(Math.Abs(l_Z.x) < 0.9f ? Vector3.right : Vector3.forward, l_Z);
            }
            l_X = l_X.normalized;
            Vector3 l_Y = Vector3.Cross(l_Z, l_X);
            return FromBasis(l_X, l_Y, l_Z);
        }

        public static Quaternion Inverse(Quaternion _Q)
        {
            float l_Sqr = Dot(_Q, _Q);
            if (l_Sqr < float.Epsilon) return identity;
            return new Quaternion(-_Q.x / l_Sqr, -_Q.y / l_Sqr, -_Q.z / l_Sqr, _Q.w / l_Sqr);
        }

        public static float Dot(Quaternion _A, Quaternion _B) => _A.x * _B.x + _A.y * _B.y + _A.z * _B.z + _A.w * _B.w;

        public static float Angle(Quaternion _A, Quaternion _B)
        {
            float l_Dot = Math.Min(Math.Abs(Dot(_A, _B)), 1f);
            return l_Dot > 0.999999f ? 0f : (float)Math.Acos(l_Dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion operator *(Quaternion _A, Quaternion _B)
        {
            return new Quaternion(
                _A.w * _B.x + _A.x * _B.w + _A.y * _B.z - _A.z * _B.y,
                _A.w * _B.y + _A.y * _B.w + _A.z * _B.x - _A.x * _B.z,
                _A.w * _B.z + _A.z * _B.w + _A.x * _B.y - _A.y * _B.x,
                _A.w * _B.w - _A.x * _B.x - _A.y * _B.y - _A.z * _B.z);
        }

        public static Vector3 operator *(Quaternion _Q, Vector3 _V)
        {
            float l_X = _Q.x * 2f, l_Y = _Q.y * 2f, l_Z = _Q.z * 2f;
            float l_XX = _Q.x * l_X, l_YY = _Q.y * l_Y, l_ZZ = _Q.z * l_Z;
            float l_XY = _Q.x * l_Y, l_XZ = _Q.x * l_Z, l_YZ = _Q.y * l_Z;
            float l_WX = _Q.w * l_X, l_WY = _Q.w * l_Y, l_WZ = _Q.w * l_Z;
            return new Vector3(
                (1f - (l_YY + l_ZZ)) * _V.x + (l_XY - l_WZ) * _V.y + (l_XZ + l_WY) * _V.z,
                (l_XY + l_WZ) * _V.x + (1f - (l_XX + l_ZZ)) * _V.y + (l_YZ - l_WX) * _V.z,
                (l_XZ - l_WY) * _V.x + (l_YZ + l_WX) * _V.y + (1f - (l_XX + l_YY)) * _V.z);
        }

        private static Quaternion FromBasis(Vector3 _X, Vector3 _Y, Vector3 _Z)
        {
            // Columns of the rotation matrix are the rotated axes.
            float l_Trace = _X.x + _Y.y + _Z.z;
            if (l_Trace > 0f)
            {
                float l_S = (float)Math.Sqrt(l_Trace + 1f) * 2f;
                return new Quaternion((_Y.z - _Z.y) / l_S, (_Z.x - _X.z) / l_S, (_X.y - _Y.x) / l_S, 0.25f * l_S);
            }
            if (_X.x > _Y.y && _X.x > _Z.z)
            {
                float l_S = (float)Math.Sqrt(1f + _X.x - _Y.y - _Z.z) * 2f;
                return new Quaternion(0.25f * l_S, (_Y.x + _X.y) / l_S, (_Z.x + _X.z) / l_S, (_Y.z - _Z.y) / l_S);
            }
            if (_Y.y > _Z.z)
            {
                float l_S = (float)Math.Sqrt(1f + _Y.y - _X.x - _Z.z) * 2f;
                return new Quaternion((_Y.x + _X.y) / l_S, 0.25f * l_S, (_Z.y + _Y.z) / l_S, (_Z.x - _X.z) / l_S);
            }
            float l_S2 = (float)Math.Sqrt(1f + _Z.z - _X.x - _Y.y) * 2f;
            return new Quaternion((_Z.x + _X.z) / l_S2, (_Z.y + _Y.z) / l_S2, 0.25f * l_S2, (_X.y - _Y.x) / l_S2);
        }

        private static Vector3 ToEuler(Quaternion _Q)
        {
            // Rotation matrix R = Ry * Rx * Rz.
            double l_X = _Q.x, l_Y = _Q.y, l_Z = _Q.z, l_W = _Q.w;
            double l_M12 = 2 * (l_Y * l_Z - l_W * l_X);
            double l_Sx = Math.Max(-1.0, Math.Min(1.0, -l_M12));
            double l_Ex, l_Ey, l_Ez;
            if (Math.Abs(l_Sx) < 0.9999995)
            {
                l_Ex = Math.Asin(l_Sx);
                l_Ey = Math.Atan2(2 * (l_X * l_Z + l_W * l_Y), 1 - 2 * (l_X * l_X + l_Y * l_Y));
                l_Ez = Math.Atan2(2 * (l_X * l_Y + l_W * l_Z), 1 - 2 * (l_X * l_X + l_Z * l_Z));
            }
            else
            {
                l_Ex = Math.Sign(l_Sx) * Math.PI / 2;
                l_Ey = Math.Atan2(-2 * (l_X * l_Z - l_W * l_Y), 1 - 2 * (l_Y * l_Y + l_Z * l_Z));
                l_Ez = 0;
            }
            return new Vector3(Wrap(l_Ex), Wrap(l_Ey), Wrap(l_Ez));
        }

        private static float Wrap(double _Rad)
        {
            double l_Deg = _Rad * (180.0 / Math.PI) % 360.0;
            if (l_Deg <= 0) l_Deg += 360.0;
            return l_Deg >= 359.99995 ? 0f : (float)l_Deg;
        }

        public bool Equals(Quaternion _Other) => x.Equals(_Other.x) && y.Equals(_Other.y) && z.Equals(_Other.z) && w.Equals(_Other.w);
        public override bool Equals(object _Other) => _Other is Quaternion l_Q && Equals(l_Q);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }
    #endregion

    #region Mathf
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float _F) => (float)Math.Sin(_F);
        public static float Cos(float _F) => (float)Math.Cos(_F);
        public static float Tan(float _F) => (float)Math.Tan(_F);
        public static float Atan2(float _Y, float _X) => (float)Math.Atan2(_Y, _X);
        public static float Sqrt(float _F) => (float)Math.Sqrt(_F);
        public static float Pow(float _F, float _P) => (float)Math.Pow(_F, _P);
        public static float Abs(float _F) => Math.Abs(_F);
        public static float Min(float _A, float _B) => _A < _B ? _A : _B;
        public static int   Min(int _A, int _B) => _A < _B ? _A : _B;
        public static float Max(float _A, float _B) => _A > _B ? _A : _B;
        public static int   Max(int _A, int _B) => _A > _B ? _A : _B;
        public static float Floor(float _F) => (float)Math.Floor(_F);
        public static int   FloorToInt(float _F) => (int)Math.Floor(_F);
        public static float Clamp(float _V, float _Min, float _Max) => _V < _Min ? _Min : _V > _Max ? _Max : _V;
        public static int   Clamp(int _V, int _Min, int _Max) => _V < _Min ? _Min : _V > _Max ? _Max : _V;
        public static float Clamp01(float _V) => _V < 0f ? 0f : _V > 1f ? 1f : _V;
        public static float Lerp(float _A, float _B, float _T) => _A + (_B - _A) * Clamp01(_T);
        public static float Repeat(float _T, float _Length) => Clamp(_T - Floor(_T / _Length) * _Length, 0f, _Length);

        public static float DeltaAngle(float _Current, float _Target)
        {
            float l_Delta = Repeat(_Target - _Current, 360f);
            return l_Delta > 180f ? l_Delta - 360f : l_Delta;
        }

        public static bool Approximately(float _A, float _B)
        {
            return Abs(_B - _A) < Max(1E-06f * Max(Abs(_A), Abs(_B)), float.Epsilon * 8f);
        }
    }
    #endregion

    #region Color
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _R, float _G, float _B, float _A) { r = _R; g = _G; b = _B; a = _A; }

        public static Color red     => new Color(1f, 0f, 0f, 1f);
        public static Color green   => new Color(0f, 1f, 0f, 1f);
        public static Color blue    => new Color(0f, 0f, 1f, 1f);
        public static Color white   => new Color(1f, 1f, 1f, 1f);
        public static Color black   => new Color(0f, 0f, 0f, 1f);
        public static Color yellow  => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
        public static Color cyan    => new Color(0f, 1f, 1f, 1f);
        public static Color grey    => new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>
        /// Components are compared exactly here, so two colors that differ only by rounding error
        /// are unequal; Unity's Color == treats colors whose difference as a four-component vector
        /// is tiny as equal.
        /// </summary>
        public static bool operator ==(Color _A, Color _B) => _A.r == _B.r && _A.g == _B.g && _A.b == _B.b && _A.a == _B.a;
        public static bool operator !=(Color _A, Color _B) => !(_A == _B);

        public bool Equals(Color _Other) => this == _Other;
        public override bool Equals(object _Other) => _Other is Color l_C && Equals(l_C);
        public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
    #endregion

    #region Random
    /// <summary>Xorshift128 as Unity's; seeded with 0 at start (and by Engine.Reset) so runs repeat.</summary>
    public static class Random
    {
        private static uint s_X, s_Y, s_Z, s_W;

        /// <summary>
        /// Unity seeds its generator from an arbitrary value at startup, so its sequences differ
        /// between runs unless InitState is called.
        /// </summary>
        static Random() { InitState(0); }

        public static void InitState(int _Seed)
        {
            s_X = (uint)_Seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint l_T = s_X ^ (s_X << 11);
            s_X = s_Y; s_Y = s_Z; s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ l_T ^ (l_T >> 8);
            return s_W;
        }

        /// <summary>[0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        public static float Range(float _Min, float _Max) => _Min + (_Max - _Min) * value;

        /// <summary>[_Min, _Max), the upper bound excluded; _Min when the range is empty.</summary>
        public static int Range(int _Min, int _Max)
        {
            if (_Min == _Max) return _Min;
            if (_Max > _Min) return _Min + (int)(Next() % (uint)(_Max - _Min));
            return _Min - (int)(Next() % (uint)(_Min - _Max));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float l_Angle = Range(0f, 2f * Mathf.PI);
                float l_Radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(l_Angle) * l_Radius, Mathf.Sin(l_Angle) * l_Radius);
            }
        }
    }
    #endregion
}
