/*
 * Reports analytics events: each finished match's team scores, their gap and a running match
 * count, and each equipped item's key, logging each event to the console as well.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : SingletonMB<TrackingManager>
{
    /// <summary>
    /// Static, so every instance shares one count, and the count carries over when a new instance
    /// is created; it starts at 0.
    /// </summary>
    static int m_MatchIndex = 0;
    Managers.GameManager m_GameManager;

    void Awake()
    {
        m_GameManager = Managers.GameManager.Instance;
    }

    public void TrackMatchResult(string _EventName)
    {
        // -- Tracking
        int humanScore = m_GameManager.ScoreTeamA;
        int IAScore = m_GameManager.ScoreTeamB;
        // Absolute gap between the scores, e.g. 3 and 5 give 2.
        int scoreDiff = Mathf.Max(humanScore, IAScore) - Mathf.Min(humanScore, IAScore);
        Debug.Log($"TrackMatchResult -> [MatchIndex : {m_MatchIndex}, HumanScore : {humanScore}, IAScore : {IAScore}, ScoreDiff : {scoreDiff}]");
        Dictionary<string, object> eventParam = new Dictionary<string, object>()
        {
            { "MatchIndex", m_MatchIndex },
            { "HumanScore", humanScore },
            { "IAScore", IAScore },
            { "ScoreDiff", scoreDiff }
        };
        VoodooSauce.TrackCustomEvent(_EventName, eventParam);
        // Incremented after sending, so the first reported match has index 0.
        m_MatchIndex++;
    }

    public void TrackEquipItem(UnlockableData _Data)
    {
        Debug.Log($"TrackEquipItem -> [Key : {_Data.m_Key}]");
        Dictionary<string, object> eventParam = new Dictionary<string, object>() { { "Key", _Data.m_Key } };
        VoodooSauce.TrackCustomEvent("EquipItem", eventParam);
    }
}
