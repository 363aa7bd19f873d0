/*
 * Entries are kept in one list in registration order, and every query scans all of them through
 * Matches. Register adds or overwrites an entry, UpdatePosition only moves entries that already
 * exist, and Unregister drops them, so an object must be registered before its updates count.
 * FindEntities gathers matches into a scratch list shared across calls, sorts it, then copies the
 * objects into the caller's buffer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the mapped objects by their last stored position. Queries take a squared radius and a
/// layer (the GameObject's layer; -1 matches every layer), and always leave out the ignored object.
/// </summary>
public class MapManager : SingletonMB<MapManager>
{
    /// <summary>
    /// The position changes only through Register or UpdatePosition, never by reading the
    /// transform.
    /// </summary>
    private class MapEntry
    {
        public GameObject   m_GameObject;
        public Vector3      m_Position;
    }

    private readonly List<MapEntry> m_Entries = new List<MapEntry>();
    /// <summary>
    /// Scratch list for FindEntities; it is emptied before that method returns.
    /// </summary>
    private readonly List<MapEntry> m_FoundBuffer = new List<MapEntry>();

    #region Registration
    /// <summary>
    /// Registering an object already present overwrites its position, so each object has at most
    /// one entry.
    /// </summary>
    public void Register(GameObject _Object, Vector3 _Position)
    {
        MapEntry l_Entry = Find(_Object);
        if (l_Entry == null)
        {
            l_Entry = new MapEntry { m_GameObject = _Object };
            m_Entries.Add(l_Entry);
        }
        l_Entry.m_Position = _Position;
    }

    /// <summary>
    /// An object that was never registered is ignored.
    /// </summary>
    public void UpdatePosition(GameObject _Object, Vector3 _Position)
    {
        MapEntry l_Entry = Find(_Object);
        if (l_Entry != null)
            l_Entry.m_Position = _Position;
    }

    public void Unregister(GameObject _Object)
    {
        m_Entries.RemoveAll(x => x.m_GameObject == _Object);
    }

    private MapEntry Find(GameObject _Object)
    {
        for (int i = 0; i < m_Entries.Count; i++)
        {
            // Compared by reference, which bypasses Unity's null check, so a destroyed object's
            // entry is still found.
            if (ReferenceEquals(m_Entries[i].m_GameObject, _Object))
                return m_Entries[i];
        }
        return null;
    }
    #endregion

    #region Queries
    /// <summary>
    /// Returns at the first match, without checking whether it is the nearest.
    /// </summary>
    public bool IsEntityPresent(GameObject _Ignore, Vector3 _Position, float _SqrRadius, int _Layer = -1)
    {
        for (int i = 0; i < m_Entries.Count; i++)
        {
            if (Matches(m_Entries[i], _Ignore, _Position, _SqrRadius, _Layer))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Clears _Buffer and fills it with the matching objects, nearest first.
    /// </summary>
    public void FindEntities(GameObject _Ignore, Vector3 _Position, float _SqrRadius, ref List<GameObject> _Buffer, int _Layer = -1)
    {
        // A null buffer is replaced by a new list that the caller receives through ref.
        if (_Buffer == null)
            _Buffer = new List<GameObject>();
        _Buffer.Clear();

        m_FoundBuffer.Clear();
        for (int i = 0; i < m_Entries.Count; i++)
        {
            if (Matches(m_Entries[i], _Ignore, _Position, _SqrRadius, _Layer))
                m_FoundBuffer.Add(m_Entries[i]);
        }

        // Insertion sort by distance keeps registration order between equal distances.
        for (int i = 1; i < m_FoundBuffer.Count; i++)
        {
            MapEntry l_Entry = m_FoundBuffer[i];
            float    l_Sqr   = (l_Entry.m_Position - _Position).sqrMagnitude;
            int      j       = i - 1;
            // Strict comparison: squared distances 4, 1, 4 come out as 1, then the two 4s in their
            // registration order.
            while (j >= 0 && (m_FoundBuffer[j].m_Position - _Position).sqrMagnitude > l_Sqr)
            {
                m_FoundBuffer[j + 1] = m_FoundBuffer[j];
                j--;
            }
            m_FoundBuffer[j + 1] = l_Entry;
        }

        for (int i = 0; i < m_FoundBuffer.Count; i++)
        {
            _Buffer.Add(m_FoundBuffer[i].m_GameObject);
        }
        m_FoundBuffer.Clear();
    }

    private static bool Matches(MapEntry _Entry, GameObject _Ignore, Vector3 _Position, float _SqrRadius, int _Layer)
    {
        // Destroyed objects read as null.
        if (_Entry.m_GameObject == null || ReferenceEquals(_Entry.m_GameObject, _Ignore))
            return false;
        if (_Layer >= 0 && _Entry.m_GameObject.layer != _Layer)
            return false;
        // Inclusive: with _SqrRadius 4, an entry exactly 2 units away matches.
        return (_Entry.m_Position - _Position).sqrMagnitude <= _SqrRadius;
    }
    #endregion
}
