// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour (coroutines, Invoke) and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    #region Component
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool       m_Awoken;
        internal bool       m_Enabled = true;
        /// <summary>OnEnable has run without its OnDisable yet.</summary>
        internal bool       m_Live;
        internal bool       m_Started;

        public GameObject gameObject => m_GameObject;
        public Transform  transform => m_GameObject?.m_Transform;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void   SetName(string _Name) { if (m_GameObject != null) m_GameObject.name = _Name; else base.SetName(_Name); }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool _IncludeInactive) => m_GameObject.GetComponentInChildren<T>(_IncludeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool _IncludeInactive) => m_GameObject.GetComponentsInChildren<T>(_IncludeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>(false);
    }
    #endregion

    #region Behaviour
    public class Behaviour : Component
    {
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }
    }
    #endregion

    #region MonoBehaviour
    public class MonoBehaviour : Behaviour
    {
        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator _Routine)
        {
            if (_Routine == null)
            {
                Engine.ReportError("StartCoroutine: the routine is null (" + name + ").");
                return null;
            }
            if (m_Destroyed || m_GameObject.m_Asleep || !m_GameObject.activeInHierarchy)
            {
                Engine.ReportError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine l_Coroutine = new Coroutine(this, _Routine);
            Engine.s_Coroutines.Add(l_Coroutine);
            l_Coroutine.Step();
            return l_Coroutine;
        }

        public void StopCoroutine(Coroutine _Coroutine)
        {
            if (_Coroutine != null && _Coroutine.m_Owner == this) _Coroutine.Stop();
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        #endregion

        #region Invoke
        public void Invoke(string _MethodName, float _Time) => Engine.AddInvoke(this, _MethodName, _Time, -1f);

        public void InvokeRepeating(string _MethodName, float _Time, float _RepeatRate)
        {
            if (_RepeatRate <= 0f)
            {
                Engine.ReportError("InvokeRepeating: the repeat rate must be > 0 (" + name + "." + _MethodName + ").");
                return;
            }
            Engine.AddInvoke(this, _MethodName, _Time, _RepeatRate);
        }

        public void CancelInvoke(string _MethodName) => Engine.CancelInvokes(this, _MethodName);
        #endregion
    }
    #endregion

    #region ScriptableObject
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type _Type)
        {
            ScriptableObject l_Object = (ScriptableObject)Activator.CreateInstance(_Type, true);
            Engine.CallMessage(l_Object, "Awake", null);
            Engine.CallMessage(l_Object, "OnEnable", null);
            return l_Object;
        }
    }
    #endregion
}
