// Stands in for NordeRex.Geometry, a geometry helper library: segment crossing on the ground (XZ) plane and
// line/plane intersection. Where nothing crosses, the out value is Vector3.zero (BallHUD reads it so).
using UnityEngine;

namespace NordeRex
{
    public static class Geometry
    {
        /// <summary>
        /// Whether segments a1-a2 and b1-b2 cross, seen from above (x and z); the crossing point takes its height
        /// from segment a.
        /// </summary>
        public static bool AreLineSegmentsCrossing(Vector3 _A1, Vector3 _A2, Vector3 _B1, Vector3 _B2, out Vector3 _Intersection)
        {
            _Intersection = Vector3.zero;
            float _Ax = _A2.x - _A1.x, _Az = _A2.z - _A1.z;
            float _Bx = _B2.x - _B1.x, _Bz = _B2.z - _B1.z;
            float _Denominator = _Ax * _Bz - _Az * _Bx;
            if (Mathf.Abs(_Denominator) < 1e-6f)
            {
                return false;
            }
            float _Dx = _B1.x - _A1.x, _Dz = _B1.z - _A1.z;
            float _S = (_Dx * _Bz - _Dz * _Bx) / _Denominator;
            float _T = (_Dx * _Az - _Dz * _Ax) / _Denominator;
            if (_S < 0f || _S > 1f || _T < 0f || _T > 1f)
            {
                return false;
            }
            _Intersection = _A1 + (_A2 - _A1) * _S;
            return true;
        }

        /// <summary>
        /// Where the half-line from _LinePoint along _LineVec meets the plane; false (and zero) when parallel or
        /// when the plane lies behind the line's start.
        /// </summary>
        public static bool LinePlaneIntersection(out Vector3 _Intersection, Vector3 _LinePoint, Vector3 _LineVec, Vector3 _PlaneNormal, Vector3 _PlanePoint)
        {
            _Intersection = Vector3.zero;
            float _Denominator = Vector3.Dot(_LineVec, _PlaneNormal);
            if (Mathf.Abs(_Denominator) < 1e-6f)
            {
                return false;
            }
            float _Length = Vector3.Dot(_PlanePoint - _LinePoint, _PlaneNormal) / _Denominator;
            if (_Length < 0f)
            {
                return false;
            }
            _Intersection = _LinePoint + _LineVec * _Length;
            return true;
        }
    }
}
