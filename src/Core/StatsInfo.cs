using System;

/// <summary>
/// One player's match statistics, filled by its StatsRecorder.
/// </summary>
[Serializable]
public class StatsInfo
{
    public float m_Yards;
    public int   m_TouchDown;
    public int   m_Tackle;
}
