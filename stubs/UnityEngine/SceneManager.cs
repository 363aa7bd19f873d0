// Stand-in for UnityEngine.SceneManagement: scenes are builders that the host registers; LoadScene replaces the loaded
// scene at the end of the frame and keeps DontDestroyOnLoad objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One loaded scene (or the DontDestroyOnLoad one); objects point at it.</summary>
    internal sealed class SceneData
    {
        private static int s_NextHandle;

        public readonly string Name;
        public readonly int    BuildIndex;
        public readonly int    Handle = ++s_NextHandle;

        public SceneData(string _Name, int _BuildIndex)
        {
            Name = _Name;
            BuildIndex = _BuildIndex;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly SceneData m_Data;

        internal Scene(SceneData _Data) { m_Data = _Data; }

        public string name       => m_Data?.Name;
        public int    buildIndex => m_Data != null ? m_Data.BuildIndex : -1;
        public int    handle     => m_Data != null ? m_Data.Handle : 0;
        public bool   isLoaded   => m_Data != null;
        public bool   IsValid()  => m_Data != null;

        public static bool operator ==(Scene _A, Scene _B) => _A.m_Data == _B.m_Data;
        public static bool operator !=(Scene _A, Scene _B) => _A.m_Data != _B.m_Data;
        public override bool Equals(object _Other) => _Other is Scene l_S && l_S == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneEntry
        {
            public string Name;
            public int    BuildIndex;
            public Action Build;
        }

        private static readonly List<SceneEntry> s_Registered = new List<SceneEntry>();
        internal static readonly SceneData s_DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        internal static SceneData  s_Active = new SceneData("Untitled", -1);
        internal static SceneData  s_Building;
        internal static SceneEntry s_Pending;

        /// <summary>Host: registers the builder of a scene; it creates the scene's objects, which are woken once it returns.</summary>
        public static void RegisterScene(string _Name, int _BuildIndex, Action _Build)
        {
            s_Registered.RemoveAll(e => e.Name == _Name || e.BuildIndex == _BuildIndex);
            s_Registered.Add(new SceneEntry { Name = _Name, BuildIndex = _BuildIndex, Build = _Build });
        }

        /// <summary>Only single-mode loads exist, so one scene is loaded at a time.</summary>
        public static int sceneCount => 1;

        public static int sceneCountInBuildSettings => s_Registered.Count;

        public static Scene GetActiveScene() => new Scene(s_Active);

        public static void LoadScene(string _Name) => Request(s_Registered.Find(e => e.Name == _Name), _Name);

        public static void LoadScene(int _BuildIndex) => Request(s_Registered.Find(e => e.BuildIndex == _BuildIndex), "#" + _BuildIndex);

        private static void Request(SceneEntry _Entry, string _Label)
        {
            if (_Entry == null)
            {
                Engine.ReportError("Scene '" + _Label + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_Pending = _Entry;
        }

        internal static void ResetScenes()
        {
            s_Registered.Clear();
            s_Active = new SceneData("Untitled", -1);
            s_Building = null;
            s_Pending = null;
        }
    }
}
