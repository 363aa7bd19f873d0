/*
 * Shows a player's flag and name. Awake takes the first SpriteRenderer and TextMeshPro found among
 * the children, so SetLabel must run after Awake.
 */
using TMPro;
using UnityEngine;

public class PlayerLabel : MonoBehaviour
{
    private SpriteRenderer  m_Flag;
    private TextMeshPro     m_LabelName;

    private void Awake()
    {
        m_Flag = GetComponentInChildren<SpriteRenderer>();
        m_LabelName = GetComponentInChildren<TextMeshPro>();
    }

    public void SetLabel(Sprite _Flag, string _Name)
    {
        m_Flag.sprite = _Flag;
        m_LabelName.text = _Name;
    }
}
