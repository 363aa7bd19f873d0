// Stand-in for UnityEngine.Transform: local position, rotation and scale under a parent; world = parent world * local.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined in this stub, while Unity's Space also has World; the second branch of
    /// Rotate rotates about a world axis and serves that value.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component
    {
        internal Vector3               m_LocalPosition = Vector3.zero;
        internal Quaternion            m_LocalRotation = Quaternion.identity;
        internal Vector3               m_LocalScale = Vector3.one;
        internal Transform             m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        #region Hierarchy
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform l_T = this;
                while (l_T.m_Parent != null) l_T = l_T.m_Parent;
                return l_T;
            }
        }

        public void SetParent(Transform _Parent, bool _WorldPositionStays)
        {
            if (_Parent == m_Parent) return;
            for (Transform l_T = _Parent; l_T != null; l_T = l_T.m_Parent)
            {
                if (l_T == this)
                {
                    Engine.ReportError("SetParent: a transform can't be parented to itself or its children (" + name + ").");
                    return;
                }
            }
            Vector3 l_Position = position;
            Quaternion l_Rotation = rotation;
            Vector3 l_Scale = lossyScale;
            bool l_WasActive = m_GameObject.activeInHierarchy;

            m_Parent?.m_Children.Remove(this);
            m_Parent = _Parent;
            if (_Parent != null)
            {
                _Parent.m_Children.Add(this);
                m_GameObject.SetSceneRecursive(_Parent.m_GameObject.m_Scene);
                m_GameObject.m_IsPrefab = _Parent.m_GameObject.m_IsPrefab;
            }
            if (_WorldPositionStays)
            {
                position = l_Position;
                rotation = l_Rotation;
                Vector3 l_ParentScale = _Parent != null ? _Parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(l_Scale.x, l_ParentScale.x), Div(l_Scale.y, l_ParentScale.y), Div(l_Scale.z, l_ParentScale.z));
            }
            bool l_IsActive = m_GameObject.activeInHierarchy;
            if (l_WasActive != l_IsActive) Engine.OnHierarchyActiveChanged(m_GameObject, l_IsActive);
        }

        #endregion

        #region Local and world values
        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { m_LocalRotation = (m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value).normalized; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        #endregion

        #region Conversions
        public Vector3 TransformPoint(Vector3 _Point)
        {
            Vector3 l_Point = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _Point);
            return m_Parent != null ? m_Parent.TransformPoint(l_Point) : l_Point;
        }

        public Vector3 InverseTransformPoint(Vector3 _Point)
        {
            Vector3 l_Point = m_Parent != null ? m_Parent.InverseTransformPoint(_Point) : _Point;
            Vector3 l_Local = Quaternion.Inverse(m_LocalRotation) * (l_Point - m_LocalPosition);
            return new Vector3(Div(l_Local.x, m_LocalScale.x), Div(l_Local.y, m_LocalScale.y), Div(l_Local.z, m_LocalScale.z));
        }

        private static float Div(float _A, float _B) => _B == 0f ? 0f : _A / _B;
        #endregion

        #region Movement
        public void Rotate(Vector3 _Axis, float _Angle, Space _RelativeTo)
        {
            if (_RelativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(_Angle, _Axis);
            else rotation = Quaternion.AngleAxis(_Angle, _Axis) * rotation;
        }

        public void LookAt(Transform _Target) => LookAt(_Target, Vector3.up);
        public void LookAt(Transform _Target, Vector3 _WorldUp) { if (_Target) LookAt(_Target.position, _WorldUp); }

        public void LookAt(Vector3 _WorldPosition, Vector3 _WorldUp)
        {
            Vector3 l_Direction = _WorldPosition - position;
            if (l_Direction.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(l_Direction, _WorldUp);
        }
        #endregion
    }
}
