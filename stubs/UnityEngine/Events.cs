// Stands in for UnityEngine.Events: the UnityAction delegates and UnityEvent (runtime listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _Arg0);
    public delegate void UnityAction<T0, T1>(T0 _Arg0, T1 _Arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 _Arg0, T1 _Arg1, T2 _Arg2);

    [System.Serializable]
    public class UnityEvent
    {
        // Serialized so that Instantiate copies the listeners (and points them at the clones).
        [SerializeField] private List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction _Call)
        {
            m_Listeners.Add(_Call);
        }

        /// <summary>Calls every listener in the order they were added (a listener may change the list).</summary>
        public void Invoke()
        {
            foreach (UnityAction _Call in m_Listeners.ToArray())
            {
                _Call();
            }
        }
    }
}
