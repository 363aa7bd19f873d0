// Stands in for Unity's Animator, which keeps the state it last played, and ParticleSystem, which draws nothing.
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
        public void Play()
        {
        }

        public void Pause()
        {
        }
    }
}
