using UnityEngine;

/// <summary>
/// An object registered in the MapManager at its position, so that neighbour queries can find it.
/// </summary>
public class MappedObject : MonoBehaviour
{
    protected Transform m_Transform;

    private MapManager  m_MapManager;

    protected virtual void Awake()
    {
        m_Transform = transform;
    }

    protected void RegisterMap()
    {
        m_MapManager = SingletonMB<MapManager>.Instance;
        if (m_MapManager != null)
            m_MapManager.Register(gameObject, m_Transform.position);
    }

    /// <summary>
    /// Stores the current position in the map.
    /// </summary>
    protected void UpdateMap()
    {
        if (m_MapManager != null)
            m_MapManager.UpdatePosition(gameObject, m_Transform.position);
    }

    protected void UnregisterMap()
    {
        // The map may already be gone when the whole scene unloads.
        if (m_MapManager != null)
            m_MapManager.Unregister(gameObject);
        m_MapManager = null;
    }
}
