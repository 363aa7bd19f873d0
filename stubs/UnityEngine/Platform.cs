// Stand-in for UnityEngine's Debug (to standard output), Application, Screen, Input (the host's finger) and PlayerPrefs
// (kept in a JSON file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    #region Debug
    public static class Debug
    {
        public static void Log(object _Message) => Write(null, _Message);
        public static void LogWarning(object _Message) => Write("Warning", _Message);
        public static void LogError(object _Message) => Write("Error", _Message);

        internal static void Write(string _Level, object _Message)
        {
            string l_Text = _Message is IFormattable l_F ? l_F.ToString(null, CultureInfo.InvariantCulture) : _Message?.ToString() ?? "Null";
            Console.Out.WriteLine(_Level == null ? l_Text : _Level + ": " + l_Text);
        }
    }
    #endregion

    #region Application
    public static class Application
    {
        public static int    targetFrameRate { get; set; } = -1;
    }
    #endregion

    #region Screen
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, and Reset restores the same values, whereas Unity
        /// reports the actual screen or window size in pixels.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        internal static void Reset() { width = 1080; height = 1920; }
    }
    #endregion

    #region Input
    public static class Input
    {
        private static bool    s_HostDown;
        private static Vector3 s_HostPosition;
        private static bool    s_Down, s_PreviousDown, s_Pressed, s_Released;

        /// <summary>Host: the finger's state; the next frame derives GetMouseButtonDown/Up from the change.</summary>
        public static void SetMouse(bool _Down, Vector3 _Position)
        {
            s_HostDown = _Down;
            s_HostPosition = _Position;
        }

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read as not held, unlike Unity,
        /// where they are the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int _Button) => _Button == 0 && s_Down;
        public static bool GetMouseButtonDown(int _Button) => _Button == 0 && s_Pressed;
        public static bool GetMouseButtonUp(int _Button) => _Button == 0 && s_Released;

        internal static void BeginFrame()
        {
            s_Down = s_HostDown;
            s_Pressed = s_Down && !s_PreviousDown;
            s_Released = !s_Down && s_PreviousDown;
            s_PreviousDown = s_Down;
            mousePosition = s_HostPosition;
        }

        internal static void Reset()
        {
            s_HostDown = s_Down = s_PreviousDown = s_Pressed = s_Released = false;
            s_HostPosition = Vector3.zero;
            mousePosition = Vector3.zero;
        }
    }
    #endregion

    #region PlayerPrefs
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int>    Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float>  Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static string s_FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string l_Env && l_Env.Length > 0 ? l_Env : "playerprefs.json";
        private static Store  s_Store;
        private static bool   s_Dirty;

        /// <summary>The file the values live in (tests use a temporary one). Changing it saves to the old file and reads the new one lazily.</summary>
        public static string FilePath
        {
            get { return s_FilePath; }
            set
            {
                Flush();
                s_FilePath = value;
                s_Store = null;
            }
        }

        /// <summary>A restart: pending values are written, then the file is read again.</summary>
        public static void Reload()
        {
            Flush();
            s_Store = null;
        }

        private static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                s_Store = new Store();
                try
                {
                    if (File.Exists(s_FilePath)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(s_FilePath)) ?? new Store();
                }
                catch (Exception l_Exception)
                {
                    Debug.LogWarning("PlayerPrefs: can't read " + s_FilePath + ": " + l_Exception.Message);
                }
                return s_Store;
            }
        }

        private static void Remove(string _Key)
        {
            Data.Ints.Remove(_Key);
            Data.Floats.Remove(_Key);
            Data.Strings.Remove(_Key);
        }

        public static void SetInt(string _Key, int _Value) { Remove(_Key); Data.Ints[_Key] = _Value; s_Dirty = true; }
        public static void SetFloat(string _Key, float _Value) { Remove(_Key); Data.Floats[_Key] = _Value; s_Dirty = true; }
        public static void SetString(string _Key, string _Value) { Remove(_Key); Data.Strings[_Key] = _Value ?? ""; s_Dirty = true; }

        public static int    GetInt(string _Key, int _Default = 0) => Data.Ints.TryGetValue(_Key, out int l_V) ? l_V : _Default;
        public static float  GetFloat(string _Key, float _Default = 0f) => Data.Floats.TryGetValue(_Key, out float l_V) ? l_V : _Default;
        public static string GetString(string _Key, string _Default = "") => Data.Strings.TryGetValue(_Key, out string l_V) ? l_V : _Default;

        public static void Save() { s_Dirty = true; Flush(); }

        /// <summary>Writes pending changes (the engine calls it at the end of every frame, as a quit would).</summary>
        internal static void Flush()
        {
            if (!s_Dirty || s_Store == null) return;
            s_Dirty = false;
            try
            {
                string l_Directory = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
                if (!string.IsNullOrEmpty(l_Directory)) Directory.CreateDirectory(l_Directory);
                File.WriteAllText(s_FilePath, JsonSerializer.Serialize(s_Store, new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception l_Exception)
            {
                Debug.LogWarning("PlayerPrefs: can't write " + s_FilePath + ": " + l_Exception.Message);
            }
        }
    }
    #endregion
}
