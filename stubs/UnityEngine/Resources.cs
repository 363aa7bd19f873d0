// Stand-in for UnityEngine.Resources: assets are JSON files under RootPath, read into new objects whose serialized fields
// (public or [SerializeField], base classes included) are filled by reflection. Loaded assets are cached by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<Type, Dictionary<string, FieldInfo>> s_Fields = new Dictionary<Type, Dictionary<string, FieldInfo>>();

        /// <summary>The Resources folder (default: next to the program).</summary>
        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        #region Load
        public static T Load<T>(string _Path) where T : Object => Load(_Path, typeof(T)) as T;

        public static Object Load(string _Path, Type _Type)
        {
            Object l_Asset = LoadAsset(Normalize(_Path), _Type);
            return l_Asset != null && _Type.IsInstanceOfType(l_Asset) ? l_Asset : null;
        }

        public static T[] LoadAll<T>(string _Path) where T : Object
        {
            List<T> l_Result = new List<T>();
            foreach (Object l_Asset in LoadAll(_Path, typeof(T))) l_Result.Add((T)l_Asset);
            return l_Result.ToArray();
        }

        /// <summary>Every asset under the folder (recursively) in ordinal path order, or the file itself, keeping those of _Type.</summary>
        public static Object[] LoadAll(string _Path, Type _Type)
        {
            string l_Path = Normalize(_Path);
            List<string> l_Assets = new List<string>();
            string l_Folder = Path.Combine(RootPath, l_Path);
            if (Directory.Exists(l_Folder))
            {
                foreach (string l_File in Directory.GetFiles(l_Folder, "*.json", SearchOption.AllDirectories))
                {
                    string l_Relative = Path.GetRelativePath(RootPath, l_File).Replace('\\', '/');
                    l_Assets.Add(l_Relative.Substring(0, l_Relative.Length - ".json".Length));
                }
            }
            else if (File.Exists(Path.Combine(RootPath, l_Path + ".json")))
            {
                l_Assets.Add(l_Path);
            }
            l_Assets.Sort(string.CompareOrdinal);
            List<Object> l_Result = new List<Object>();
            foreach (string l_Asset in l_Assets)
            {
                Object l_Object = LoadAsset(l_Asset, _Type);
                if (l_Object != null && _Type.IsInstanceOfType(l_Object)) l_Result.Add(l_Object);
            }
            return l_Result.ToArray();
        }

        internal static void ClearCache() => s_Cache.Clear();

        private static string Normalize(string _Path) => _Path.Replace('\\', '/').Trim('/');

        private static Object LoadAsset(string _Path, Type _Requested)
        {
            if (s_Cache.TryGetValue(_Path, out Object l_Cached) && l_Cached) return l_Cached;
            string l_File = Path.Combine(RootPath, _Path + ".json");
            if (!File.Exists(l_File)) return null;
            try
            {
                using (JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(l_File), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    JsonElement l_Root = l_Document.RootElement;
                    Type l_Type = _Requested;
                    if (l_Root.TryGetProperty("$type", out JsonElement l_TypeName))
                    {
                        l_Type = Engine.FindType(l_TypeName.GetString());
                        if (l_Type == null) throw new InvalidDataException("unknown $type " + l_TypeName.GetString());
                    }
                    if (l_Type.IsAbstract || l_Type == typeof(Object)) throw new InvalidDataException("no concrete type for " + _Path + " (add \"$type\")");
                    Object l_Asset = (Object)Activator.CreateInstance(l_Type, true);
                    l_Asset.name = Path.GetFileName(_Path);
                    s_Cache[_Path] = l_Asset;
                    Fill(l_Asset, l_Root);
                    if (l_Asset is ScriptableObject)
                    {
                        Engine.CallMessage(l_Asset, "Awake", null);
                        Engine.CallMessage(l_Asset, "OnEnable", null);
                    }
                    return l_Asset;
                }
            }
            catch (Exception l_Exception)
            {
                s_Cache.Remove(_Path);
                Engine.ReportError("Resources: can't load " + _Path + ": " + l_Exception.Message);
                return null;
            }
        }
        #endregion

        #region JSON to fields
        private static Dictionary<string, FieldInfo> Fields(Type _Type)
        {
            if (s_Fields.TryGetValue(_Type, out Dictionary<string, FieldInfo> l_Fields)) return l_Fields;
            l_Fields = new Dictionary<string, FieldInfo>();
            bool l_Engine = _Type.Assembly == typeof(Object).Assembly;
            for (Type l_T = _Type; l_T != null && l_T != typeof(object) && l_T != typeof(Object) && l_T != typeof(ScriptableObject) && l_T != typeof(ValueType); l_T = l_T.BaseType)
            {
                foreach (FieldInfo l_Field in l_T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (l_Field.IsDefined(typeof(NonSerializedAttribute), false) || l_Field.IsInitOnly || l_Fields.ContainsKey(l_Field.Name)) continue;
                    if (l_Field.IsPublic || l_Field.IsDefined(typeof(SerializeField), false) || l_Engine) l_Fields[l_Field.Name] = l_Field;
                }
            }
            s_Fields[_Type] = l_Fields;
            return l_Fields;
        }

        /// <summary>Sets the fields named by the object's keys; unknown keys are ignored, missing ones keep their initialiser.</summary>
        private static void Fill(object _Target, JsonElement _Json)
        {
            Dictionary<string, FieldInfo> l_Fields = Fields(_Target.GetType());
            foreach (JsonProperty l_Property in _Json.EnumerateObject())
            {
                if (l_Fields.TryGetValue(l_Property.Name, out FieldInfo l_Field))
                {
                    l_Field.SetValue(_Target, Convert(l_Property.Value, l_Field.FieldType, l_Field.GetValue(_Target)));
                    continue;
                }
                // The engine's own types (Material...) may expose a value as a settable property.
                if (_Target.GetType().Assembly != typeof(Object).Assembly) continue;
                PropertyInfo l_Setter = _Target.GetType().GetProperty(l_Property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (l_Setter == null || !l_Setter.CanWrite || l_Setter.GetIndexParameters().Length > 0) continue;
                l_Setter.SetValue(_Target, Convert(l_Property.Value, l_Setter.PropertyType, l_Setter.CanRead ? l_Setter.GetValue(_Target) : null));
            }
        }

        private static object Convert(JsonElement _Json, Type _Type, object _Existing)
        {
            // A JSON null leaves a field of class type null here, whereas Unity's serializer never
            // keeps null in a field of a [Serializable] class type and gives it a new instance on
            // load.
            if (_Json.ValueKind == JsonValueKind.Null) return _Type.IsValueType ? Activator.CreateInstance(_Type) : null;
            if (_Type == typeof(string)) return _Json.ValueKind == JsonValueKind.String ? _Json.GetString() : _Json.GetRawText();
            if (_Type == typeof(bool)) return _Json.ValueKind == JsonValueKind.True || (_Json.ValueKind == JsonValueKind.Number && _Json.GetDouble() != 0);
            if (_Type.IsEnum)
            {
                if (_Json.ValueKind == JsonValueKind.Number) return Enum.ToObject(_Type, _Json.GetInt64());
                return Enum.Parse(_Type, _Json.GetString(), false);
            }
            if (_Type.IsPrimitive || _Type == typeof(decimal))
            {
                double l_Number = _Json.ValueKind == JsonValueKind.String ? double.Parse(_Json.GetString(), CultureInfo.InvariantCulture) : _Json.GetDouble();
                return System.Convert.ChangeType(l_Number, _Type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(_Type))
            {
                if (_Json.ValueKind == JsonValueKind.String)
                {
                    Object l_Reference = Load(_Json.GetString(), _Type);
                    if (l_Reference == null) Engine.ReportError("Resources: no asset '" + _Json.GetString() + "' of type " + _Type.Name);
                    return l_Reference;
                }
                Type l_Type = _Type;
                if (_Json.TryGetProperty("$type", out JsonElement l_TypeName)) l_Type = Engine.FindType(l_TypeName.GetString()) ?? _Type;
                // Unity serializes a field of an Object type only as a reference to another asset
                // or object, but here a JSON object makes a new inline instance of the field's
                // type (or of its $type). That instance is not cached and gets no Awake or
                // OnEnable, even when it is a ScriptableObject.
                Object l_Inline = (Object)Activator.CreateInstance(l_Type, true);
                Fill(l_Inline, _Json);
                return l_Inline;
            }
            if (_Type.IsArray)
            {
                Type l_Element = _Type.GetElementType();
                Array l_Array = Array.CreateInstance(l_Element, _Json.GetArrayLength());
                int i = 0;
                foreach (JsonElement l_Item in _Json.EnumerateArray()) l_Array.SetValue(Convert(l_Item, l_Element, null), i++);
                return l_Array;
            }
            if (_Type.IsGenericType && _Type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type l_Element = _Type.GetGenericArguments()[0];
                IList l_List = (IList)Activator.CreateInstance(_Type);
                foreach (JsonElement l_Item in _Json.EnumerateArray()) l_List.Add(Convert(l_Item, l_Element, null));
                return l_List;
            }
            if (_Json.ValueKind == JsonValueKind.Object)
            {
                // A [Serializable] class or struct (Vector3, Color...): filled over its current value or a new one.
                Type l_Type = _Type;
                if (_Json.TryGetProperty("$type", out JsonElement l_TypeName)) l_Type = Engine.FindType(l_TypeName.GetString()) ?? _Type;
                object l_Value = _Existing != null && l_Type.IsInstanceOfType(_Existing) ? _Existing : Activator.CreateInstance(l_Type, true);
                Fill(l_Value, _Json);
                return l_Value;
            }
            throw new InvalidDataException("can't read " + _Json.ValueKind + " as " + _Type.Name);
        }
        #endregion
    }
}
