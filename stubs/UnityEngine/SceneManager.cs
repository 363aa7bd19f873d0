// Stand-in for UnityEngine.SceneManagement: scenes are builders that the host registers; LoadScene replaces the loaded
// scene at the end of the frame and keeps DontDestroyOnLoad objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One loaded scene (or the DontDestroyOnLoad one); objects point at it.</summary>
    internal sealed class SceneData
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal sealed class SceneEntry
        {
            public string Name;
            public int    BuildIndex;
            public Action Build;
        }

        private static readonly List<SceneEntry> s_Registered = new List<SceneEntry>();
        internal static readonly SceneData s_DontDestroyScene = new SceneData();
        internal static SceneData  s_Active = new SceneData();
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
            s_Active = new SceneData();
            s_Building = null;
            s_Pending = null;
        }
    }
}
