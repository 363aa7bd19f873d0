using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A team colour: the runners' material and the darker tone of the pitch and HUD. The opponent never
/// gets a colour of the user's family.
/// </summary>
public class TeamColorData : UnlockableData
{
    public Material m_TeamMat;
    public Color    m_TeamDarkColor;
    public string   m_ColorFamily;

    /// <summary>
    /// Shows the icon tinted with the team colour.
    /// </summary>
    public override void Show(Image _Image)
    {
        base.Show(_Image);
        _Image.color = m_TeamMat.color;
    }
}
