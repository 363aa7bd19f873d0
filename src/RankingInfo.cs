/*
 * Holds one rank's display data; Progress is Xp/XpToReach as a float, so 150 of 600 gives 0.25.
 */
using UnityEngine;

public struct RankingInfo
{
    public string RankName;
    public int Rank;
    public int ChampionLevel;
    public int Xp;
    public int XpToReach;
    public Sprite SpriteRank;
    public Color RankColor;

    public float Progress => (float)Xp / XpToReach;
}
