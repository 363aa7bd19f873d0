// Stand-in for UnityEngine.GameObject: name, tag, layer, activation, components (classes and interfaces).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform                m_Transform;
        internal bool                     m_ActiveSelf = true;
        internal bool                     m_IsPrefab;
        /// <summary>True while no message may reach the object: a prefab, a scene being built, a clone being made.</summary>
        internal bool                     m_Asleep;
        internal SceneData                m_Scene;
        private  string                   m_Tag = "Untagged";

        #region Construction
        public GameObject(string _Name) : this(_Name, Type.EmptyTypes) { }

        public GameObject(string _Name, params Type[] _Components)
        {
            name = _Name;
            Type l_TransformType = typeof(Transform);
            foreach (Type l_Type in _Components)
            {
                if (typeof(Transform).IsAssignableFrom(l_Type)) l_TransformType = l_Type;
            }
            m_Transform = (Transform)Activator.CreateInstance(l_TransformType, true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type l_Type in _Components)
            {
                if (!typeof(Transform).IsAssignableFrom(l_Type)) AddComponent(l_Type);
            }
        }
        #endregion

        #region Properties
        public Transform  transform => m_Transform;
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and reports an error for any
        /// other value.
        /// </summary>
        public int        layer { get; set; }
        public bool       activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform l_T = m_Transform; l_T != null; l_T = l_T.m_Parent)
                {
                    if (!l_T.m_GameObject.m_ActiveSelf) return false;
                }
                return !m_Destroyed;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here, with null or empty turned into "Untagged"; Unity throws
            // when the tag is not defined in its tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public void SetActive(bool _Value)
        {
            if (m_ActiveSelf == _Value || m_Destroyed) return;
            bool l_WasActive = activeInHierarchy;
            m_ActiveSelf = _Value;
            if (l_WasActive != activeInHierarchy) Engine.OnHierarchyActiveChanged(this, !l_WasActive);
        }

        internal void SetSceneRecursive(SceneData _Scene)
        {
            m_Scene = _Scene;
            foreach (Transform l_Child in m_Transform.m_Children) l_Child.m_GameObject.SetSceneRecursive(_Scene);
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type _Type)
        {
            if (m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(_Type))
            {
                Engine.ReportError("AddComponent: a GameObject has exactly one Transform (" + name + ").");
                return null;
            }
            foreach (RequireComponent l_Req in _Type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(l_Req.m_Type) == null) AddComponent(l_Req.m_Type);
            }
            Component l_Component = (Component)Activator.CreateInstance(_Type, true);
            l_Component.m_GameObject = this;
            m_Components.Add(l_Component);
            if (!m_Asleep && activeInHierarchy) Engine.WakeComponent(l_Component);
            return l_Component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type _Type)
        {
            foreach (Component l_Component in m_Components)
            {
                if (_Type.IsInstanceOfType(l_Component)) return l_Component;
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool _IncludeInactive) => (T)(object)GetComponentInChildren(typeof(T), _IncludeInactive);

        public Component GetComponentInChildren(Type _Type, bool _IncludeInactive = false)
        {
            List<Component> l_Found = Collect(_Type, true, _IncludeInactive, true);
            return l_Found.Count > 0 ? l_Found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool _IncludeInactive) => ToArray<T>(Collect(typeof(T), true, _IncludeInactive, false));

        public T GetComponentInParent<T>(bool _IncludeInactive) => (T)(object)GetComponentInParent(typeof(T), _IncludeInactive);

        public Component GetComponentInParent(Type _Type, bool _IncludeInactive = false)
        {
            for (Transform l_T = m_Transform; l_T != null; l_T = l_T.m_Parent)
            {
                if (!_IncludeInactive && !l_T.m_GameObject.activeInHierarchy) continue;
                Component l_Component = l_T.m_GameObject.GetComponent(_Type);
                if (l_Component != null) return l_Component;
            }
            return null;
        }

        /// <summary>Self first, then the children depth first; inactive objects are skipped unless asked.</summary>
        internal List<Component> Collect(Type _Type, bool _Children, bool _IncludeInactive, bool _FirstOnly)
        {
            List<Component> l_Result = new List<Component>();
            CollectInto(l_Result, _Type, _Children, _IncludeInactive, _FirstOnly);
            return l_Result;
        }

        private void CollectInto(List<Component> _Result, Type _Type, bool _Children, bool _IncludeInactive, bool _FirstOnly)
        {
            if (!_IncludeInactive && !activeInHierarchy) return;
            foreach (Component l_Component in m_Components)
            {
                if (!_Type.IsInstanceOfType(l_Component)) continue;
                _Result.Add(l_Component);
                if (_FirstOnly) return;
            }
            if (!_Children) return;
            foreach (Transform l_Child in m_Transform.m_Children)
            {
                l_Child.m_GameObject.CollectInto(_Result, _Type, true, _IncludeInactive, _FirstOnly);
                if (_FirstOnly && _Result.Count > 0) return;
            }
        }

        private static T[] ToArray<T>(List<Component> _List)
        {
            T[] l_Array = new T[_List.Count];
            for (int i = 0; i < _List.Count; i++) l_Array[i] = (T)(object)_List[i];
            return l_Array;
        }
        #endregion

        #region Messages
        /// <summary>Calls the method named _MethodName (no argument, or one taking _Value) on every component of an active object.</summary>
        public void SendMessage(string _MethodName, object _Value = null, SendMessageOptions _Options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool l_Received = false;
            foreach (Component l_Component in m_Components.ToArray())
            {
                if (Engine.CallMessage(l_Component, _MethodName, _Value)) l_Received = true;
            }
            if (!l_Received && _Options == SendMessageOptions.RequireReceiver)
            {
                Engine.ReportError("SendMessage " + _MethodName + " has no receiver! (" + name + ")");
            }
        }
        #endregion
    }
}
