// Stands in for Unity's physics (PhysX): Rigidbody, SphereCollider, BoxCollider, Collision and the fixed-step
// simulation. Bodies move by their velocity (no gravity, no contact response); new overlaps raise
// OnCollisionEnter / OnTriggerEnter once per contact.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        [SerializeField] private Vector3 m_Velocity;
        [SerializeField] private Vector3 m_AngularVelocity;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private float m_Mass = 1f;

        // Forces are applied at the next physics step, as Unity does.
        [System.NonSerialized] private Vector3 m_PendingVelocityChange;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public void AddForce(Vector3 _Force, ForceMode _Mode = ForceMode.Force)
        {
            switch (_Mode)
            {
                case ForceMode.Force: m_PendingVelocityChange += _Force * (Time.fixedDeltaTime / m_Mass); break;
                case ForceMode.Acceleration: m_PendingVelocityChange += _Force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: m_PendingVelocityChange += _Force / m_Mass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += _Force; break;
            }
        }

        internal void Step(float _Step)
        {
            if (m_IsKinematic)
            {
                m_PendingVelocityChange = Vector3.zero;
                return;
            }
            m_Velocity += m_PendingVelocityChange;
            m_PendingVelocityChange = Vector3.zero;

            Transform _Transform = transform;
            _Transform.position = _Transform.position + m_Velocity * _Step;
            // No angular drag is applied here, so a spin keeps its speed forever; Unity damps it
            // each step by angularDrag, which is 0.05 by default.
            float _AngularSpeed = m_AngularVelocity.magnitude;
            if (_AngularSpeed > 0f)
            {
                _Transform.rotation = Quaternion.AngleAxis(_AngularSpeed * _Step * Mathf.Rad2Deg, m_AngularVelocity / _AngularSpeed) * _Transform.rotation;
            }
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // World centre of a local point, with the transform's scale (parents' scales multiplied) and rotation.
        internal Vector3 WorldPoint(Vector3 _Local)
        {
            Vector3 _Scale = LossyScale();
            return transform.position + transform.rotation * new Vector3(_Local.x * _Scale.x, _Local.y * _Scale.y, _Local.z * _Scale.z);
        }

        internal Vector3 LossyScale()
        {
            Vector3 _Scale = Vector3.one;
            for (Transform _T = transform; _T != null; _T = _T.parent)
            {
                Vector3 _L = _T.localScale;
                _Scale = new Vector3(_Scale.x * _L.x, _Scale.y * _L.y, _Scale.z * _L.z);
            }
            return _Scale;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal float WorldRadius()
        {
            Vector3 _S = LossyScale();
            return m_Radius * Mathf.Max(Mathf.Abs(_S.x), Mathf.Max(Mathf.Abs(_S.y), Mathf.Abs(_S.z)));
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal Vector3 WorldHalfExtents()
        {
            Vector3 _S = LossyScale();
            return new Vector3(Mathf.Abs(m_Size.x * _S.x), Mathf.Abs(m_Size.y * _S.y), Mathf.Abs(m_Size.z * _S.z)) * 0.5f;
        }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        /// <summary>
        /// Only the other collider and its rigidbody are kept, so callers get just gameObject and
        /// transform; Unity's Collision also exposes collider, rigidbody, contact points, impulse
        /// and relativeVelocity.
        /// </summary>
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;

        internal Collision(Collider _Other)
        {
            m_Collider = _Other;
            m_Rigidbody = _Other.attachedRigidbody;
        }

        // As in Unity: the other rigidbody's object when it has one, else the other collider's.
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) _A, (Collider, Collider) _B)
            {
                return (ReferenceEquals(_A.Item1, _B.Item1) && ReferenceEquals(_A.Item2, _B.Item2))
                    || (ReferenceEquals(_A.Item1, _B.Item2) && ReferenceEquals(_A.Item2, _B.Item1));
            }

            public int GetHashCode((Collider, Collider) _Pair)
            {
                return RuntimeHelpers.GetHashCode(_Pair.Item1) ^ RuntimeHelpers.GetHashCode(_Pair.Item2);
            }
        }

        private static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>(new PairComparer());

        /// <summary>One fixed step: bodies move, then every new overlap sends its messages.</summary>
        public static void Simulate(float _Step)
        {
            foreach (Rigidbody _Body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (_Body != null && _Body.gameObject.activeInHierarchy)
                {
                    _Body.Step(_Step);
                }
            }

            List<Collider> _Colliders = new List<Collider>();
            foreach (Collider _Collider in Object.FindObjectsOfType<Collider>())
            {
                if (_Collider != null && _Collider.enabled && _Collider.gameObject.activeInHierarchy)
                {
                    _Colliders.Add(_Collider);
                }
            }

            HashSet<(Collider, Collider)> _Current = new HashSet<(Collider, Collider)>(new PairComparer());
            List<(Collider, Collider, Rigidbody, Rigidbody)> _New = new List<(Collider, Collider, Rigidbody, Rigidbody)>();
            for (int i = 0; i < _Colliders.Count; i++)
            {
                for (int j = i + 1; j < _Colliders.Count; j++)
                {
                    Collider _A = _Colliders[i];
                    Collider _B = _Colliders[j];
                    Rigidbody _BodyA = _A.attachedRigidbody;
                    Rigidbody _BodyB = _B.attachedRigidbody;
                    if ((_BodyA == null && _BodyB == null) || (_BodyA != null && ReferenceEquals(_BodyA, _BodyB)))
                    {
                        continue;
                    }
                    // As in Unity, a solid contact needs a moving (non-kinematic) body; a trigger any body.
                    bool _Trigger = _A.isTrigger || _B.isTrigger;
                    if (!_Trigger && !IsDynamic(_BodyA) && !IsDynamic(_BodyB))
                    {
                        continue;
                    }
                    if (!Overlap(_A, _B))
                    {
                        continue;
                    }
                    _Current.Add((_A, _B));
                    if (!s_Contacts.Contains((_A, _B)))
                    {
                        _New.Add((_A, _B, _BodyA, _BodyB));
                    }
                }
            }
            // Pairs that no longer overlap are simply dropped from the set, so no OnCollisionExit
            // or OnTriggerExit is ever sent, and pairs that keep overlapping get no
            // OnCollisionStay or OnTriggerStay either, unlike Unity, which sends all of these.
            s_Contacts = _Current;

            foreach ((Collider _A, Collider _B, Rigidbody _BodyA, Rigidbody _BodyB) in _New)
            {
                if (_A.isTrigger || _B.isTrigger)
                {
                    Send(_A, _BodyA, "OnTriggerEnter", _B);
                    Send(_B, _BodyB, "OnTriggerEnter", _A);
                }
                else
                {
                    Send(_A, _BodyA, "OnCollisionEnter", new Collision(_B));
                    Send(_B, _BodyB, "OnCollisionEnter", new Collision(_A));
                }
            }
        }

        private static bool IsDynamic(Rigidbody _Body)
        {
            return _Body != null && !_Body.isKinematic;
        }

        #region Overlaps
        private static bool Overlap(Collider _A, Collider _B)
        {
            if (_A is SphereCollider _SphereA)
            {
                if (_B is SphereCollider _SphereB)
                {
                    float _R = _SphereA.WorldRadius() + _SphereB.WorldRadius();
                    return (_SphereA.WorldPoint(_SphereA.center) - _SphereB.WorldPoint(_SphereB.center)).sqrMagnitude <= _R * _R;
                }
                return _B is BoxCollider _BoxB && SphereBox(_SphereA, _BoxB);
            }
            if (_A is BoxCollider _BoxA)
            {
                if (_B is SphereCollider _SphereB)
                {
                    return SphereBox(_SphereB, _BoxA);
                }
                return _B is BoxCollider _BoxB && BoxBox(_BoxA, _BoxB);
            }
            // Any pair involving a collider that is neither a sphere nor a box never overlaps in
            // this stub, whereas Unity also tests capsule, mesh and other collider shapes.
            return false;
        }

        // The sphere's centre in the box's frame, clamped into the box, gives the closest point.
        private static bool SphereBox(SphereCollider _Sphere, BoxCollider _Box)
        {
            Quaternion _R = _Box.transform.rotation;
            Quaternion _Inverse = new Quaternion(-_R.x, -_R.y, -_R.z, _R.w);
            Vector3 _Local = _Inverse * (_Sphere.WorldPoint(_Sphere.center) - _Box.WorldPoint(_Box.center));
            Vector3 _Half = _Box.WorldHalfExtents();
            Vector3 _Closest = new Vector3(Mathf.Clamp(_Local.x, -_Half.x, _Half.x), Mathf.Clamp(_Local.y, -_Half.y, _Half.y), Mathf.Clamp(_Local.z, -_Half.z, _Half.z));
            float _Radius = _Sphere.WorldRadius();
            return (_Local - _Closest).sqrMagnitude <= _Radius * _Radius;
        }

        // Boxes are compared by the world axis-aligned bounds of their oriented boxes (exact for unrotated boxes).
        private static bool BoxBox(BoxCollider _A, BoxCollider _B)
        {
            Vector3 _ExtentA = WorldExtents(_A);
            Vector3 _ExtentB = WorldExtents(_B);
            Vector3 _D = _A.WorldPoint(_A.center) - _B.WorldPoint(_B.center);
            return Mathf.Abs(_D.x) <= _ExtentA.x + _ExtentB.x && Mathf.Abs(_D.y) <= _ExtentA.y + _ExtentB.y && Mathf.Abs(_D.z) <= _ExtentA.z + _ExtentB.z;
        }

        private static Vector3 WorldExtents(BoxCollider _Box)
        {
            Vector3 _Half = _Box.WorldHalfExtents();
            Quaternion _R = _Box.transform.rotation;
            Vector3 _X = _R * new Vector3(_Half.x, 0, 0);
            Vector3 _Y = _R * new Vector3(0, _Half.y, 0);
            Vector3 _Z = _R * new Vector3(0, 0, _Half.z);
            return new Vector3(Mathf.Abs(_X.x) + Mathf.Abs(_Y.x) + Mathf.Abs(_Z.x), Mathf.Abs(_X.y) + Mathf.Abs(_Y.y) + Mathf.Abs(_Z.y), Mathf.Abs(_X.z) + Mathf.Abs(_Y.z) + Mathf.Abs(_Z.z));
        }
        #endregion

        #region Messages
        // To the collider's object, then to its rigidbody's object if that is another one.
        private static void Send(Collider _Collider, Rigidbody _Body, string _Message, object _Arg)
        {
            GameObject _Target = _Collider.gameObject;
            SendTo(_Target, _Message, _Arg);
            if (_Body != null && !ReferenceEquals(_Body.gameObject, _Target))
            {
                SendTo(_Body.gameObject, _Message, _Arg);
            }
        }

        // Unity's message dispatch (every script of the object, private and inherited methods, exceptions reported).
        private static void SendTo(GameObject _Object, string _Message, object _Arg)
        {
            if (_Object != null)
            {
                _Object.SendMessage(_Message, _Arg, SendMessageOptions.DontRequireReceiver);
            }
        }
        #endregion
    }
}
