// Stands in for Unity's Camera: Camera.main and the perspective projection WorldToScreenPoint.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera _Camera in FindObjectsOfType<Camera>())
                {
                    if (_Camera != null && _Camera.enabled && _Camera.gameObject.activeInHierarchy && _Camera.gameObject.tag == "MainCamera")
                    {
                        return _Camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Vertical field of view, in degrees.</summary>
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Pixels from the bottom-left corner of the screen; z is the distance along the camera's forward (+z).</summary>
        public Vector3 WorldToScreenPoint(Vector3 _Position)
        {
            Quaternion _R = transform.rotation;
            Vector3 _Local = new Quaternion(-_R.x, -_R.y, -_R.z, _R.w) * (_Position - transform.position);
            float _HalfHeight = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * _Local.z;
            float _HalfWidth = _HalfHeight * aspect;
            float _X = (_Local.x / _HalfWidth + 1f) * 0.5f * Screen.width;
            float _Y = (_Local.y / _HalfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(_X, _Y, _Local.z);
        }
    }
}
