using System;
using UnityEngine;

/// <summary>
/// The ranks in order; the last one is the champion rank.
/// </summary>
public class RankData : ScriptableObject
{
    [Serializable]
    public class Rank
    {
        public string m_Name;
        /// <summary>
        /// XP to earn inside this rank to reach the next one (for the last rank: each champion level).
        /// </summary>
        public int    m_XpToReach;
        public Sprite m_Sprite;
        public Color  m_Color;
    }

    public Rank[] m_Ranks;
}
