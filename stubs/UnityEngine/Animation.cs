// Stands in for Unity's Animator and ParticleSystem, kept as plain state that the host can print.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private float m_Speed = 1f;

        /// <summary>The state last started by Play ("" before any).</summary>
        [field: System.NonSerialized] public string CurrentState { get; private set; } = "";

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string _StateName)
        {
            CurrentState = _StateName;
        }
    }

    public class ParticleSystem : Component
    {
        [field: System.NonSerialized] public bool isPlaying { get; private set; }
        [field: System.NonSerialized] public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }
    }
}
