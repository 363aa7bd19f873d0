/*
 * Tints each team's touchdown area by writing a colour to the material of that team's mesh
 * renderer.
 */
using UnityEngine;

public class Pitch : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer           m_TouchdownAreaTeamA                        = null;

    [SerializeField]
    private MeshRenderer           m_TouchdownAreaTeamB                        = null;

    public void                 SetColor(Team _Team, Color _Color)
    {
        // Teams other than A or B are ignored. Reading .material gives each renderer its own
        // material instance, so the colour change stays on that renderer.
        switch (_Team)
        {
            case Team.A:
                this.m_TouchdownAreaTeamA.material.color = _Color;
                break;

            case Team.B:
                this.m_TouchdownAreaTeamB.material.color = _Color;
                break;
        }
    }

}
