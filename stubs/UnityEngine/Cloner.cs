// Stand-in for Unity's Instantiate: clones a whole hierarchy (new GameObjects and components), copies the serialized
// fields and points references inside the hierarchy at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        #region Instantiate
        public static Object Clone(Object _Original, Transform _Parent, bool _WorldSpace, Vector3? _Position, Quaternion? _Rotation)
        {
            if (Object.IsNull(_Original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> l_Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject l_Source = _Original as GameObject ?? (_Original as Component)?.gameObject;
            if (l_Source == null)
            {
                // An asset (a ScriptableObject, a material...).
                Object l_Copy = (Object)CreateInstance(_Original.GetType());
                l_Map[_Original] = l_Copy;
                CopyFields(_Original, l_Copy, l_Map, 0);
                l_Copy.name = _Original.name + "(Clone)";
                return l_Copy;
            }

            GameObject l_Root;
            Engine.s_Cloning++;
            try
            {
                l_Root = CloneStructure(l_Source, null, l_Map);
            }
            finally
            {
                Engine.s_Cloning--;
            }
            foreach (KeyValuePair<object, object> l_Pair in new List<KeyValuePair<object, object>>(l_Map))
            {
                if (l_Pair.Key is Component) CopyFields(l_Pair.Key, l_Pair.Value, l_Map, 0);
            }
            l_Root.name = l_Source.name + "(Clone)";

            // Placement.
            Transform l_Transform = l_Root.m_Transform;
            Transform l_SourceTransform = l_Source.m_Transform;
            if (_Position.HasValue)
            {
                if (_Parent != null) l_Transform.SetParent(_Parent, false);
                l_Transform.position = _Position.Value;
                l_Transform.rotation = _Rotation.Value;
            }
            else if (_Parent != null)
            {
                if (_WorldSpace)
                {
                    l_Transform.m_LocalPosition = l_SourceTransform.position;
                    l_Transform.m_LocalRotation = l_SourceTransform.rotation;
                    l_Transform.m_LocalScale = l_SourceTransform.lossyScale;
                }
                l_Transform.SetParent(_Parent, _WorldSpace);
            }
            else if (l_SourceTransform.m_Parent != null)
            {
                l_Transform.m_LocalPosition = l_SourceTransform.position;
                l_Transform.m_LocalRotation = l_SourceTransform.rotation;
            }

            // Scene membership, then wake.
            GameObject l_ParentObject = _Parent != null ? _Parent.m_GameObject : null;
            bool l_Prefab = Engine.s_PrefabDepth > 0 || (l_ParentObject != null && l_ParentObject.m_IsPrefab);
            SceneData l_Scene = l_ParentObject != null ? l_ParentObject.m_Scene : l_Prefab ? null : (SceneManager.s_Building ?? SceneManager.s_Active);
            bool l_Asleep = l_Prefab || (SceneManager.s_Building != null && l_Scene == SceneManager.s_Building) || (l_ParentObject != null && l_ParentObject.m_Asleep);
            foreach (object l_Clone in l_Map.Values)
            {
                if (!(l_Clone is GameObject l_Object)) continue;
                l_Object.m_IsPrefab = l_Prefab;
                l_Object.m_Scene = l_Scene;
                l_Object.m_Asleep = l_Asleep;
            }
            if (!l_Asleep && l_Root.activeInHierarchy) Engine.WakeHierarchy(l_Root);

            return _Original is GameObject ? l_Root : (Object)l_Map[_Original];
        }

        private static GameObject CloneStructure(GameObject _Source, Transform _Parent, Dictionary<object, object> _Map)
        {
            GameObject l_Clone = new GameObject(_Source.name, _Source.m_Transform.GetType());
            _Map[_Source] = l_Clone;
            l_Clone.m_ActiveSelf = _Source.m_ActiveSelf;
            l_Clone.tag = _Source.tag;
            l_Clone.layer = _Source.layer;

            Transform l_Transform = l_Clone.m_Transform;
            _Map[_Source.m_Transform] = l_Transform;
            l_Transform.m_LocalPosition = _Source.m_Transform.m_LocalPosition;
            l_Transform.m_LocalRotation = _Source.m_Transform.m_LocalRotation;
            l_Transform.m_LocalScale = _Source.m_Transform.m_LocalScale;
            if (_Parent != null)
            {
                l_Transform.m_Parent = _Parent;
                _Parent.m_Children.Add(l_Transform);
            }

            foreach (Component l_Component in _Source.m_Components)
            {
                if (l_Component is Transform || l_Component.m_Destroyed) continue;
                Component l_Copy = (Component)CreateInstance(l_Component.GetType());
                l_Copy.m_GameObject = l_Clone;
                l_Copy.m_Enabled = l_Component.m_Enabled;
                l_Clone.m_Components.Add(l_Copy);
                _Map[l_Component] = l_Copy;
            }
            foreach (Transform l_Child in _Source.m_Transform.m_Children)
            {
                if (!l_Child.m_GameObject.m_Destroyed) CloneStructure(l_Child.m_GameObject, l_Transform, _Map);
            }
            return l_Clone;
        }
        #endregion

        #region Field copy
        private static object CreateInstance(Type _Type)
        {
            try { return Activator.CreateInstance(_Type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(_Type); }
        }

        private static bool IsStopType(Type _Type)
        {
            return _Type == null || _Type == typeof(object) || _Type == typeof(Object) || _Type == typeof(Component) || _Type == typeof(Behaviour)
                || _Type == typeof(MonoBehaviour) || _Type == typeof(ScriptableObject) || _Type == typeof(Transform) || _Type == typeof(ValueType);
        }

        /// <summary>Serialized fields: public or [SerializeField] ones of scripts; every field of the engine's own types.</summary>
        private static FieldInfo[] Fields(Type _Type)
        {
            if (s_Fields.TryGetValue(_Type, out FieldInfo[] l_Fields)) return l_Fields;
            List<FieldInfo> l_List = new List<FieldInfo>();
            for (Type l_T = _Type; !IsStopType(l_T); l_T = l_T.BaseType)
            {
                bool l_Engine = l_T.Assembly == s_EngineAssembly;
                foreach (FieldInfo l_Field in l_T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (l_Field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (l_Engine || (!l_Field.IsInitOnly && (l_Field.IsPublic || l_Field.IsDefined(typeof(SerializeField), false)))) l_List.Add(l_Field);
                }
            }
            l_Fields = l_List.ToArray();
            s_Fields[_Type] = l_Fields;
            return l_Fields;
        }

        internal static bool IsSerializableClass(Type _Type)
        {
            return _Type.IsDefined(typeof(SerializableAttribute), false) || _Type.Assembly == s_EngineAssembly;
        }

        private static void CopyFields(object _Source, object _Target, Dictionary<object, object> _Map, int _Depth)
        {
            foreach (FieldInfo l_Field in Fields(_Source.GetType()))
            {
                if (CopyValue(l_Field.GetValue(_Source), _Map, _Depth, out object l_Value)) l_Field.SetValue(_Target, l_Value);
            }
        }

        /// <summary>The clone's value of a field; false when the value isn't serialized (the clone keeps its own).</summary>
        private static bool CopyValue(object _Value, Dictionary<object, object> _Map, int _Depth, out object _Copy)
        {
            _Copy = null;
            if (_Value == null) return true;
            if (_Value is Object l_Object)
            {
                _Copy = _Map.TryGetValue(l_Object, out object l_Mapped) ? l_Mapped : l_Object;
                return true;
            }
            Type l_Type = _Value.GetType();
            if (l_Type.IsPrimitive || l_Type.IsEnum || _Value is string || _Value is decimal)
            {
                _Copy = _Value;
                return true;
            }
            // Unity's serializer does not serialize delegate fields, so its Instantiate leaves
            // them at their default. This stub copies them instead. Each invocation-list entry
            // whose target is an Object inside the cloned hierarchy is rebound to that target's
            // clone, and every other entry is kept as it is.
            if (_Value is Delegate l_Delegate)
            {
                _Copy = Rebind(l_Delegate, _Map);
                return true;
            }
            if (_Depth > 10) return false;
            if (_Value is Array l_Array)
            {
                Array l_NewArray = Array.CreateInstance(l_Type.GetElementType(), l_Array.Length);
                for (int i = 0; i < l_Array.Length; i++)
                {
                    if (CopyValue(l_Array.GetValue(i), _Map, _Depth + 1, out object l_Element)) l_NewArray.SetValue(l_Element, i);
                }
                _Copy = l_NewArray;
                return true;
            }
            if (l_Type.IsGenericType && l_Type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l_NewList = (IList)Activator.CreateInstance(l_Type);
                foreach (object l_Item in (IList)_Value)
                {
                    l_NewList.Add(CopyValue(l_Item, _Map, _Depth + 1, out object l_Element) ? l_Element : null);
                }
                _Copy = l_NewList;
                return true;
            }
            if (l_Type.IsValueType)
            {
                _Copy = s_MemberwiseClone.Invoke(_Value, null);
                if (l_Type.Assembly != s_EngineAssembly && IsSerializableClass(l_Type)) CopyFields(_Value, _Copy, _Map, _Depth + 1);
                return true;
            }
            if (IsSerializableClass(l_Type))
            {
                _Copy = CreateInstance(l_Type);
                CopyFields(_Value, _Copy, _Map, _Depth + 1);
                return true;
            }
            return false;
        }

        private static Delegate Rebind(Delegate _Delegate, Dictionary<object, object> _Map)
        {
            Delegate l_Result = null;
            foreach (Delegate l_Part in _Delegate.GetInvocationList())
            {
                Delegate l_New = l_Part;
                if (l_Part.Target is Object l_Target && _Map.TryGetValue(l_Target, out object l_Clone))
                {
                    l_New = Delegate.CreateDelegate(l_Part.GetType(), l_Clone, l_Part.Method);
                }
                l_Result = Delegate.Combine(l_Result, l_New);
            }
            return l_Result;
        }
        #endregion
    }
}
