using UnityEngine;

/// <summary>
/// A computer player's label (Resources/IA/PlayerDatas).
/// </summary>
public class PlayerData : ScriptableObject
{
    public string m_Name;
    public Sprite m_Flag;
}
