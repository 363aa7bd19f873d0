// Stand-in for Unity's player loop: the frame driver used by the host and tests, and the script lifecycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float c_FrameTime = 1f / 60f;

        /// <summary>Every exception a script threw into the loop, and every error the engine reported; tests assert it stays empty.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        /// <summary>Woken components that have Start, FixedUpdate, Update or LateUpdate, in execution order.</summary>
        internal static readonly List<Component>  s_Scripts = new List<Component>();
        internal static readonly List<Coroutine>  s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object>     s_PendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> s_DelayedDestroys = new List<KeyValuePair<Object, double>>();
        private  static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static int      s_PrefabDepth;
        internal static int      s_Cloning;
        private  static double   s_FixedAccumulator;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string        Name;
            public double        Due;
            public float         Rate;
            public bool          Cancelled;
        }

        #region Host API
        /// <summary>One frame of 1/60 s of real time.</summary>
        public static void Frame()
        {
            // Unlike Unity, whose frames last however much real time passed, every frame here
            // advances unscaled time by exactly c_FrameTime. Time.time advances by c_FrameTime ×
            // timeScale, which is about 0.00833 s per frame at timeScale 0.5.
            Time.BeginFrame(c_FrameTime);
            Input.BeginFrame();

            RunStarts();
            RunFixedSteps();
            RunStarts();
            RunLoop("Update");
            RunInvokes();
            RunCoroutines(false);
            RunLoop("LateUpdate");
            try { DG.Tweening.DOTween.EngineUpdate(Time.deltaTime, Time.unscaledDeltaTime); }
            catch (Exception l_Exception) { ReportException(l_Exception, null); }
            RunCoroutines(true);

            ProcessDestroys();
            if (SceneManager.s_Pending != null) LoadPendingScene();
            PlayerPrefs.Flush();
        }

        /// <summary>Frames for _Seconds of real time.</summary>
        public static void Run(float _Seconds)
        {
            int l_Frames = (int)Math.Ceiling(_Seconds / c_FrameTime - 1e-4);
            for (int i = 0; i < l_Frames; i++) Frame();
        }

        /// <summary>Destroys every object (scenes, DontDestroyOnLoad ones, prefabs) and resets the clocks and devices.</summary>
        public static void Reset()
        {
            foreach (GameObject l_Object in s_Objects.ToArray())
            {
                if (l_Object.m_Destroyed || l_Object.m_Transform.m_Parent != null) continue;
                DestroyNow(l_Object);
            }
            s_Objects.Clear();
            s_Scripts.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_DelayedDestroys.Clear();
            s_PrefabDepth = 0;
            s_Cloning = 0;
            s_FixedAccumulator = 0;
            SceneManager.ResetScenes();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Random.InitState(0);
            Resources.ClearCache();
            PlayerPrefs.Flush();
            Errors.Clear();
        }

        /// <summary>Creates a prefab: every object made while _Build runs is outside any scene and never woken.</summary>
        public static GameObject Prefab(string _Name, Action<GameObject> _Build)
        {
            s_PrefabDepth++;
            try
            {
                GameObject l_Root = new GameObject(_Name);
                _Build?.Invoke(l_Root);
                return l_Root;
            }
            finally
            {
                s_PrefabDepth--;
            }
        }
        #endregion

        #region Registry
        internal static void Register(GameObject _Object)
        {
            s_Objects.Add(_Object);
            if (s_Cloning > 0)
            {
                _Object.m_Asleep = true;
            }
            else if (s_PrefabDepth > 0)
            {
                _Object.m_IsPrefab = true;
                _Object.m_Asleep = true;
            }
            else if (SceneManager.s_Building != null)
            {
                _Object.m_Scene = SceneManager.s_Building;
                _Object.m_Asleep = true;
            }
            else
            {
                _Object.m_Scene = SceneManager.s_Active;
            }
        }

        internal static IEnumerable<Object> FindAll(Type _Type, bool _IncludeInactive)
        {
            bool l_WantObjects = _Type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject l_Object in s_Objects.ToArray())
            {
                if (l_Object.m_Destroyed || l_Object.m_IsPrefab || l_Object.m_Scene == null) continue;
                if (!_IncludeInactive && !l_Object.activeInHierarchy) continue;
                if (l_WantObjects) yield return l_Object;
                foreach (Component l_Component in l_Object.m_Components.ToArray())
                {
                    if (!l_Component.m_Destroyed && _Type.IsInstanceOfType(l_Component)) yield return l_Component;
                }
            }
        }

        internal static Type FindType(string _Name)
        {
            foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type l_Type = l_Assembly.GetType(_Name, false);
                if (l_Type != null) return l_Type;
            }
            foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] l_Types;
                try { l_Types = l_Assembly.GetTypes(); } catch (ReflectionTypeLoadException l_E) { l_Types = l_E.Types; }
                foreach (Type l_Type in l_Types)
                {
                    if (l_Type != null && l_Type.Name == _Name) return l_Type;
                }
            }
            return null;
        }
        #endregion

        #region Messages
        private sealed class MessageSet
        {
            public readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
            public int  Order;
            public bool InLoop;
        }

        private static readonly string[] s_LifeMessages = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDestroy" };
        private static readonly Dictionary<Type, MessageSet> s_MessageSets = new Dictionary<Type, MessageSet>();
        private static readonly Dictionary<(Type, string), List<MethodInfo>> s_NamedMethods = new Dictionary<(Type, string), List<MethodInfo>>();

        private static bool IsEngineBase(Type _Type)
        {
            return _Type == null || _Type == typeof(object) || _Type == typeof(Object) || _Type == typeof(Component) || _Type == typeof(Behaviour)
                || _Type == typeof(MonoBehaviour) || _Type == typeof(ScriptableObject) || _Type == typeof(Transform);
        }

        /// <summary>Methods named _Name taking no argument or one, from the type up to its engine base (private and inherited ones).</summary>
        private static List<MethodInfo> NamedMethods(Type _Type, string _Name)
        {
            if (s_NamedMethods.TryGetValue((_Type, _Name), out List<MethodInfo> l_List)) return l_List;
            l_List = new List<MethodInfo>();
            for (Type l_T = _Type; !IsEngineBase(l_T); l_T = l_T.BaseType)
            {
                foreach (MethodInfo l_Method in l_T.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (l_Method.Name != _Name || l_Method.GetParameters().Length > 1 || l_Method.IsAbstract || l_Method.ContainsGenericParameters) continue;
                    // An override found lower in the chain hides the base declaration.
                    if (l_List.Exists(m => m.GetParameters().Length == l_Method.GetParameters().Length && m.GetBaseDefinition() == l_Method.GetBaseDefinition())) continue;
                    l_List.Add(l_Method);
                }
            }
            s_NamedMethods[(_Type, _Name)] = l_List;
            return l_List;
        }

        private static MessageSet Messages(Type _Type)
        {
            if (s_MessageSets.TryGetValue(_Type, out MessageSet l_Set)) return l_Set;
            l_Set = new MessageSet();
            foreach (string l_Name in s_LifeMessages)
            {
                MethodInfo l_Method = NamedMethods(_Type, l_Name).Find(m => m.GetParameters().Length == 0);
                if (l_Method != null) l_Set.Methods[l_Name] = l_Method;
            }
            l_Set.InLoop = l_Set.Methods.ContainsKey("Start") || l_Set.Methods.ContainsKey("Update") || l_Set.Methods.ContainsKey("FixedUpdate") || l_Set.Methods.ContainsKey("LateUpdate");
            DefaultExecutionOrder l_Order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(_Type, typeof(DefaultExecutionOrder), true);
            l_Set.Order = l_Order != null ? l_Order.order : 0;
            s_MessageSets[_Type] = l_Set;
            return l_Set;
        }

        internal static int ExecutionOrder(Type _Type) => Messages(_Type).Order;

        private static void Send(Component _Component, string _Message)
        {
            if (Messages(_Component.GetType()).Methods.TryGetValue(_Message, out MethodInfo l_Method)) Call(_Component, l_Method, null);
        }

        private static void Call(Object _Target, MethodInfo _Method, object[] _Args)
        {
            try
            {
                object l_Result = _Method.Invoke(_Target, _Args);
                if (l_Result is IEnumerator l_Routine && _Target is MonoBehaviour l_Behaviour) l_Behaviour.StartCoroutine(l_Routine);
            }
            catch (TargetInvocationException l_Exception)
            {
                ReportException(l_Exception.InnerException ?? l_Exception, _Target);
            }
            catch (Exception l_Exception)
            {
                ReportException(l_Exception, _Target);
            }
        }

        /// <summary>Calls _Target's method _Name (no argument, or one accepting _Value); false when it has none.</summary>
        internal static bool CallMessage(Object _Target, string _Name, object _Value)
        {
            MethodInfo l_Best = null;
            foreach (MethodInfo l_Method in NamedMethods(_Target.GetType(), _Name))
            {
                ParameterInfo[] l_Params = l_Method.GetParameters();
                if (l_Params.Length == 1 && (_Value == null ? !l_Params[0].ParameterType.IsValueType : l_Params[0].ParameterType.IsInstanceOfType(_Value))) { l_Best = l_Method; break; }
                if (l_Params.Length == 0 && l_Best == null) l_Best = l_Method;
            }
            if (l_Best == null) return false;
            Call(_Target, l_Best, l_Best.GetParameters().Length == 1 ? new[] { _Value } : null);
            return true;
        }

        internal static void ReportException(Exception _Exception, Object _Context)
        {
            string l_Text = _Exception.GetType().FullName + ": " + _Exception.Message
                + (_Context is null ? "" : " (in " + _Context.GetType().Name + " on '" + SafeName(_Context) + "')")
                + Environment.NewLine + ScriptFrames(_Exception.StackTrace);
            Errors.Add(l_Text);
            Debug.Write("Exception", l_Text);
        }

        internal static void ReportError(string _Message)
        {
            Errors.Add(_Message);
            Debug.Write("Error", _Message);
        }

        /// <summary>The stack trace without the reflection frames of the engine's own calls.</summary>
        private static string ScriptFrames(string _StackTrace)
        {
            if (_StackTrace == null) return "";
            List<string> l_Lines = new List<string>();
            foreach (string l_Line in _StackTrace.Split('\n'))
            {
                string l_Trimmed = l_Line.TrimStart();
                if (l_Trimmed.StartsWith("at System.Reflection.") || l_Trimmed.StartsWith("at InvokeStub_") || l_Trimmed.StartsWith("at System.RuntimeMethodHandle.")) continue;
                l_Lines.Add(l_Line.TrimEnd('\r'));
            }
            return string.Join(Environment.NewLine, l_Lines);
        }

        private static string SafeName(Object _Object)
        {
            try { return _Object.name; } catch { return "?"; }
        }
        #endregion

        #region Lifecycle
        private static void AddScript(Component _Component)
        {
            MessageSet l_Set = Messages(_Component.GetType());
            if (!l_Set.InLoop) return;
            int l_Index = s_Scripts.Count;
            while (l_Index > 0 && Messages(s_Scripts[l_Index - 1].GetType()).Order > l_Set.Order) l_Index--;
            s_Scripts.Insert(l_Index, _Component);
        }

        private static void Awake(Component _Component)
        {
            if (_Component.m_Awoken || _Component.m_Destroyed) return;
            _Component.m_Awoken = true;
            AddScript(_Component);
            Send(_Component, "Awake");
        }

        private static void Enable(Component _Component)
        {
            if (_Component.m_Live || !_Component.m_Awoken || !_Component.m_Enabled || _Component.m_Destroyed || !_Component.m_GameObject.activeInHierarchy) return;
            _Component.m_Live = true;
            Send(_Component, "OnEnable");
        }

        private static void Disable(Component _Component)
        {
            if (!_Component.m_Live) return;
            _Component.m_Live = false;
            Send(_Component, "OnDisable");
        }

        /// <summary>A component of a live, active object: Awake (once) then OnEnable.</summary>
        internal static void WakeComponent(Component _Component)
        {
            if (!_Component.m_GameObject.activeInHierarchy) return;
            Awake(_Component);
            Enable(_Component);
        }

        /// <summary>Wakes the active objects under the roots: Awake then OnEnable per component, or (scene load) every Awake first.</summary>
        private static void WakeHierarchies(List<GameObject> _Roots, bool _AllAwakesFirst)
        {
            List<Component> l_Components = new List<Component>();
            foreach (GameObject l_Root in _Roots) CollectActive(l_Root, l_Components, true);
            // Stable sort by [DefaultExecutionOrder].
            List<KeyValuePair<int, Component>> l_Sorted = new List<KeyValuePair<int, Component>>();
            for (int i = 0; i < l_Components.Count; i++) l_Sorted.Add(new KeyValuePair<int, Component>(i, l_Components[i]));
            l_Sorted.Sort((a, b) =>
            {
                int l_Cmp = ExecutionOrder(a.Value.GetType()).CompareTo(ExecutionOrder(b.Value.GetType()));
                return l_Cmp != 0 ? l_Cmp : a.Key.CompareTo(b.Key);
            });
            if (_AllAwakesFirst)
            {
                foreach (KeyValuePair<int, Component> l_Pair in l_Sorted)
                {
                    if (l_Pair.Value.m_GameObject.activeInHierarchy) Awake(l_Pair.Value);
                }
                foreach (KeyValuePair<int, Component> l_Pair in l_Sorted) Enable(l_Pair.Value);
            }
            else
            {
                foreach (KeyValuePair<int, Component> l_Pair in l_Sorted) WakeComponent(l_Pair.Value);
            }
        }

        internal static void WakeHierarchy(GameObject _Root) => WakeHierarchies(new List<GameObject> { _Root }, false);

        /// <summary>Components of the objects under _Object that are (or are not, per _Active) in the hierarchy's active state.</summary>
        private static void CollectActive(GameObject _Object, List<Component> _Into, bool _Active)
        {
            if (_Object.activeInHierarchy != _Active) return;
            _Into.AddRange(_Object.m_Components);
            foreach (Transform l_Child in _Object.m_Transform.m_Children)
            {
                if (_Active || l_Child.m_GameObject.m_ActiveSelf) CollectActive(l_Child.m_GameObject, _Into, _Active);
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject _Object, bool _NowActive)
        {
            if (_Object.m_Asleep) return;
            List<Component> l_Components = new List<Component>();
            CollectActive(_Object, l_Components, _NowActive);
            if (_NowActive)
            {
                foreach (Component l_Component in l_Components) WakeComponent(l_Component);
            }
            else
            {
                foreach (Component l_Component in l_Components)
                {
                    Disable(l_Component);
                    if (l_Component is MonoBehaviour l_Behaviour) StopCoroutines(l_Behaviour);
                }
            }
        }

        internal static void OnEnabledChanged(Component _Component)
        {
            if (_Component.m_GameObject == null || _Component.m_GameObject.m_Asleep || _Component.m_Destroyed) return;
            if (_Component.m_Enabled) WakeComponent(_Component);
            else Disable(_Component);
        }
        #endregion

        #region Frame phases
        private static void RunStarts()
        {
            foreach (Component l_Component in s_Scripts.ToArray())
            {
                if (l_Component.m_Started || !l_Component.m_Live || l_Component.m_Destroyed) continue;
                l_Component.m_Started = true;
                Send(l_Component, "Start");
            }
        }

        private static void RunLoop(string _Message)
        {
            foreach (Component l_Component in s_Scripts.ToArray())
            {
                if (!l_Component.m_Started || !l_Component.m_Live || l_Component.m_Destroyed) continue;
                Send(l_Component, _Message);
            }
        }

        private static void RunFixedSteps()
        {
            s_FixedAccumulator += Time.deltaTime;
            int l_Guard = 0;
            while (s_FixedAccumulator + 1e-7 >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && l_Guard++ < 1000)
            {
                float l_Step = Time.fixedDeltaTime;
                s_FixedAccumulator -= l_Step;
                Time.BeginFixed(l_Step);
                try
                {
                    RunLoop("FixedUpdate");
                    try { Physics.Simulate(l_Step); }
                    catch (Exception l_Exception) { ReportException(l_Exception, null); }
                }
                finally
                {
                    Time.EndFixed();
                }
            }
        }

        private static void RunCoroutines(bool _EndOfFrame)
        {
            foreach (Coroutine l_Coroutine in s_Coroutines.ToArray())
            {
                if (l_Coroutine.m_Done) continue;
                MonoBehaviour l_Owner = l_Coroutine.m_Owner;
                if (l_Owner.m_Destroyed || !l_Owner.m_GameObject.activeInHierarchy) { l_Coroutine.Stop(); continue; }
                if (l_Coroutine.IsReady(_EndOfFrame)) l_Coroutine.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour _Owner)
        {
            foreach (Coroutine l_Coroutine in s_Coroutines)
            {
                if (l_Coroutine.m_Owner == (object)_Owner) l_Coroutine.Stop();
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour _Owner, string _Name, float _Delay, float _Rate)
        {
            if (_Owner.m_Destroyed) return;
            s_Invokes.Add(new InvokeEntry { Owner = _Owner, Name = _Name, Due = Time.s_Time + Math.Max(0f, _Delay), Rate = _Rate });
        }

        internal static void CancelInvokes(MonoBehaviour _Owner, string _Name)
        {
            foreach (InvokeEntry l_Entry in s_Invokes)
            {
                if (l_Entry.Owner == (object)_Owner && (_Name == null || l_Entry.Name == _Name)) l_Entry.Cancelled = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry l_Entry in s_Invokes.ToArray())
            {
                int l_Guard = 0;
                while (!l_Entry.Cancelled && l_Entry.Due <= Time.s_Time + 1e-6 && l_Guard++ < 1000)
                {
                    if (l_Entry.Owner.m_Destroyed) { l_Entry.Cancelled = true; break; }
                    if (l_Entry.Rate > 0f) l_Entry.Due += l_Entry.Rate;
                    else l_Entry.Cancelled = true;
                    MethodInfo l_Method = NamedMethods(l_Entry.Owner.GetType(), l_Entry.Name).Find(m => m.GetParameters().Length == 0);
                    if (l_Method == null)
                    {
                        ReportError("Trying to Invoke method: " + l_Entry.Owner.GetType().Name + "." + l_Entry.Name + " couldn't be called.");
                        l_Entry.Cancelled = true;
                        break;
                    }
                    Call(l_Entry.Owner, l_Method, null);
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }
        #endregion

        #region Destroy
        private static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroys[i].Value > Time.s_Time + 1e-6) continue;
                if (!s_PendingDestroys.Contains(s_DelayedDestroys[i].Key)) s_PendingDestroys.Add(s_DelayedDestroys[i].Key);
                s_DelayedDestroys.RemoveAt(i);
            }
            int l_Guard = 0;
            while (s_PendingDestroys.Count > 0 && l_Guard++ < 100)
            {
                Object[] l_Batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object l_Object in l_Batch) DestroyNow(l_Object);
            }
            Purge();
        }

        private static void Purge()
        {
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Scripts.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled || e.Owner.m_Destroyed);
        }

        internal static void DestroyNow(Object _Object)
        {
            if (Object.IsNull(_Object)) return;
            if (_Object is GameObject l_GameObject)
            {
                List<GameObject> l_Objects = new List<GameObject>();
                CollectObjects(l_GameObject, l_Objects);
                if (!l_GameObject.m_Asleep)
                {
                    foreach (GameObject l_Object in l_Objects)
                        foreach (Component l_Component in l_Object.m_Components.ToArray()) Disable(l_Component);
                    foreach (GameObject l_Object in l_Objects)
                        foreach (Component l_Component in l_Object.m_Components.ToArray()) if (l_Component.m_Awoken && !l_Component.m_Destroyed) Send(l_Component, "OnDestroy");
                }
                l_GameObject.m_Transform.m_Parent?.m_Children.Remove(l_GameObject.m_Transform);
                foreach (GameObject l_Object in l_Objects)
                {
                    l_Object.m_Destroyed = true;
                    foreach (Component l_Component in l_Object.m_Components) Kill(l_Component);
                }
            }
            else if (_Object is Component l_Component)
            {
                if (l_Component is Transform) return;
                Disable(l_Component);
                if (l_Component.m_Awoken) Send(l_Component, "OnDestroy");
                l_Component.m_GameObject?.m_Components.Remove(l_Component);
                Kill(l_Component);
            }
            else
            {
                if (_Object is ScriptableObject) CallMessage(_Object, "OnDestroy", null);
                _Object.m_Destroyed = true;
            }
        }

        private static void Kill(Component _Component)
        {
            _Component.m_Destroyed = true;
            _Component.m_Live = false;
            if (_Component is MonoBehaviour l_Behaviour)
            {
                StopCoroutines(l_Behaviour);
                CancelInvokes(l_Behaviour, null);
            }
        }

        private static void CollectObjects(GameObject _Object, List<GameObject> _Into)
        {
            _Into.Add(_Object);
            foreach (Transform l_Child in _Object.m_Transform.m_Children) CollectObjects(l_Child.m_GameObject, _Into);
        }
        #endregion

        #region Scene load
        private static void LoadPendingScene()
        {
            SceneManager.SceneEntry l_Entry = SceneManager.s_Pending;
            SceneManager.s_Pending = null;

            foreach (GameObject l_Object in s_Objects.ToArray())
            {
                if (l_Object.m_Destroyed || l_Object.m_IsPrefab || l_Object.m_Scene == SceneManager.s_DontDestroyScene || l_Object.m_Transform.m_Parent != null) continue;
                DestroyNow(l_Object);
            }
            Purge();

            SceneData l_Scene = new SceneData();
            SceneManager.s_Active = l_Scene;
            SceneManager.s_Building = l_Scene;
            try { l_Entry.Build?.Invoke(); }
            catch (Exception l_Exception) { ReportException(l_Exception, null); }
            finally { SceneManager.s_Building = null; }

            List<GameObject> l_Roots = new List<GameObject>();
            foreach (GameObject l_Object in s_Objects.ToArray())
            {
                if (l_Object.m_Destroyed || l_Object.m_Scene != l_Scene || !l_Object.m_Asleep) continue;
                l_Object.m_Asleep = false;
                if (l_Object.m_Transform.m_Parent == null) l_Roots.Add(l_Object);
            }
            WakeHierarchies(l_Roots, true);
        }
        #endregion
    }

    #region Time
    public static class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static int    s_FrameCount;
        internal static float  s_DeltaTime;
        internal static float  s_UnscaledDeltaTime;
        internal static bool   s_InFixed;
        private  static float  s_TimeScale = 1f;
        private  static float  s_FixedDeltaTime = 0.02f;

        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixed ? s_FixedDeltaTime : s_DeltaTime;
        /// <summary>
        /// Unity's value follows the real clock, but here it comes from the frame count alone.
        /// After 90 frames it is 90 × 1/60 = 1.5 s whatever timeScale was, and it does not change
        /// within a frame, not even during FixedUpdate.
        /// </summary>
        public static float unscaledTime => (float)(s_FrameCount * (double)Engine.c_FrameTime);
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f) { Engine.ReportError("Time.timeScale can't be negative."); return; }
                s_TimeScale = value;
            }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        internal static void BeginFrame(float _Unscaled)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = _Unscaled;
            s_DeltaTime = _Unscaled * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void BeginFixed(float _Step)
        {
            s_FixedTime += _Step;
            s_InFixed = true;
        }

        internal static void EndFixed() { s_InFixed = false; }

        internal static void Reset()
        {
            s_Time = s_FixedTime = 0;
            s_FrameCount = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_InFixed = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
    #endregion
}
