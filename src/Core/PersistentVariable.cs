using System;
using UnityEngine;

/// <summary>
/// A value stored in PlayerPrefs under a key, read on every access so it always reflects the saved
/// state. Supports int, bool (stored as 0/1) and string.
/// </summary>
public class PersistentVariable<T>
{
    private readonly string m_Key;
    private readonly T      m_DefaultValue;

    public PersistentVariable(string _Key, T _DefaultValue)
    {
        m_Key           = _Key;
        m_DefaultValue  = _DefaultValue;
    }

    public T Value
    {
        get
        {
            if (typeof(T) == typeof(int))
                return (T)(object)PlayerPrefs.GetInt(m_Key, (int)(object)m_DefaultValue);
            if (typeof(T) == typeof(bool))
                return (T)(object)(PlayerPrefs.GetInt(m_Key, (bool)(object)m_DefaultValue ? 1 : 0) != 0);
            return (T)(object)PlayerPrefs.GetString(m_Key, (string)(object)m_DefaultValue);
        }
        set
        {
            if (typeof(T) == typeof(int))
                PlayerPrefs.SetInt(m_Key, (int)(object)value);
            else if (typeof(T) == typeof(bool))
                PlayerPrefs.SetInt(m_Key, (bool)(object)value ? 1 : 0);
            else
                PlayerPrefs.SetString(m_Key, (string)(object)value);
            PlayerPrefs.Save();
        }
    }
}
