/*
 * Serializable record of one entity's football match counts and ball possession figures.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackedFootballEntity
{
    public int m_Bumps, m_Dodges, m_LostBalls, m_Interceptions, m_Touchdowns;
    public float m_BallPossessionPercent, m_BallPossessionTime;
}
