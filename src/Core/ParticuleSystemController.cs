using UnityEngine;

/// <summary>
/// Marks the rank-up effect under MainCamera, which keeps a reference to it (m_FxRankUp).
/// </summary>
public class ParticuleSystemController : MonoBehaviour
{
}
