// Stand-in for UnityEngine.Object: names, Destroy at the end of the frame, DontDestroyOnLoad, Instantiate, FindObjectsOfType,
// and the overloaded == / bool that make a destroyed object read as null.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextID;

        private   string m_Name = "";
        private   int    m_InstanceID = ++s_NextID;
        internal  bool   m_Destroyed;

        #region Name
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() => m_Name;
        internal virtual void   SetName(string _Name) { m_Name = _Name ?? ""; }

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        #endregion

        #region Null semantics
        internal static bool IsNull(Object _Object) => ReferenceEquals(_Object, null) || _Object.m_Destroyed;

        public static bool operator ==(Object _A, Object _B)
        {
            bool l_ANull = IsNull(_A), l_BNull = IsNull(_B);
            if (l_ANull || l_BNull) return l_ANull && l_BNull;
            return ReferenceEquals(_A, _B);
        }

        public static bool operator !=(Object _A, Object _B) => !(_A == _B);

        public static implicit operator bool(Object _Object) => !IsNull(_Object);

        public override bool Equals(object _Other)
        {
            if (_Other != null && !(_Other is Object)) return false;
            return this == (Object)_Other;
        }

        public override int GetHashCode() => m_InstanceID;
        #endregion

        #region Destroy
        public static void Destroy(Object _Object) => Destroy(_Object, 0f);

        public static void Destroy(Object _Object, float _Delay)
        {
            if (IsNull(_Object)) return;
            if (_Object is Transform)
            {
                Engine.ReportError("Destroying the transform component is not permitted. Destroy the GameObject instead (" + _Object.name + ").");
                return;
            }
            if (_Delay > 0f) Engine.s_DelayedDestroys.Add(new KeyValuePair<Object, double>(_Object, Time.s_Time + _Delay));
            else if (!Engine.s_PendingDestroys.Contains(_Object)) Engine.s_PendingDestroys.Add(_Object);
        }

        public static void DontDestroyOnLoad(Object _Target)
        {
            GameObject l_GameObject = _Target as GameObject ?? (_Target as Component)?.gameObject;
            if (IsNull(l_GameObject) || l_GameObject.m_IsPrefab) return;
            GameObject l_Root = l_GameObject.transform.root.gameObject;
            l_Root.SetSceneRecursive(SceneManager.s_DontDestroyScene);
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T _Original, Transform _Parent) where T : Object => (T)Cloner.Clone(_Original, _Parent, false, null, null);
        public static T Instantiate<T>(T _Original, Vector3 _Position, Quaternion _Rotation) where T : Object => (T)Cloner.Clone(_Original, null, true, _Position, _Rotation);
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);

        public static Object FindObjectOfType(Type _Type, bool _IncludeInactive)
        {
            foreach (Object l_Object in Engine.FindAll(_Type, _IncludeInactive)) return l_Object;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool _IncludeInactive) where T : Object
        {
            List<T> l_Result = new List<T>();
            foreach (Object l_Object in Engine.FindAll(typeof(T), _IncludeInactive)) l_Result.Add((T)l_Object);
            return l_Result.ToArray();
        }
        #endregion
    }

    #region Attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped here, while Unity's HeaderAttribute keeps it in a public header
    /// field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string _Header) { } }
    /// <summary>
    /// The item name is dropped here, while Unity's ContextMenu keeps it in its menuItem field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string _ItemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute { public int order { get; } public DefaultExecutionOrder(int _Order) { order = _Order; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type _Type) { m_Type = _Type; }
    }
    #endregion
}
