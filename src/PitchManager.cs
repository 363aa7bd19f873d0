/*
 * Shows one of the scene's pitches and colors them to match the teams. The chosen index is saved
 * in a static PersistentVariable that is created on the first get or set, and Awake activates that
 * pitch. Equipping or previewing a team color repaints team A's side on every pitch. Each kickoff
 * repaints both sides from the PlayerManager team materials.
 */
using UnityEngine;

public class PitchManager : SingletonMB<PitchManager>
{
    [SerializeField]
    private Pitch[] m_Pitches;


    private FSMManager m_FsmManager;
    private PlayerManager m_PlayerManager;
    private InventoryManager m_InventoryManager;
    private Managers.GameManager m_GameManager;


    /// <summary>
    /// Static, so every instance shares one saved value. It stays null until PitchIndex is first
    /// read or written.
    /// </summary>
    public static PersistentVariable<int> s_PersistentPitchIndex;
    const string c_PitchIndexPrefKey = "pitchIndex";

    const int c_DefaultPitchIndex = 0;

    public int PitchIndex
    {
        get
        {
            if (s_PersistentPitchIndex == null)
            {
                s_PersistentPitchIndex = new PersistentVariable<int>(c_PitchIndexPrefKey, c_DefaultPitchIndex);
            }
            return s_PersistentPitchIndex.Value;
        }
        set
        {
            if (s_PersistentPitchIndex == null)
                s_PersistentPitchIndex = new PersistentVariable<int>(c_PitchIndexPrefKey, c_DefaultPitchIndex);
            s_PersistentPitchIndex.Value = value;
        }
    }

    [ContextMenu("Reset Pitch")]
    public void ResetPitch()
    {
        PitchIndex = c_DefaultPitchIndex;
    }

    #region Unity funcs
    private void Awake()
    {
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;

        m_PlayerManager = SingletonMB<PlayerManager>.Instance;
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;

        m_GameManager = SingletonMB<Managers.GameManager>.Instance;

        m_GameManager.OnGameOver += OnGameOver;

        m_InventoryManager.OnTeamColorChanged += OnTeamColorChange;

        // Reading PitchIndex here also creates the persistent variable. An index outside the array
        // leaves every pitch inactive.
        SwitchPitch(PitchIndex);
    }

    #endregion

    private void OnGameOver(GamePhase _GamePhase)
    {
        switch (_GamePhase)
        {
            case GamePhase.SUCCESS:
                {
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Wraps around to the first pitch: with 3 pitches, index 2 becomes 0.
    /// </summary>
    private int NextUnlockedPitch(int _CurrentIndex)
    {
        var _PitchCount = m_Pitches.Length;
        _CurrentIndex++;
        if (_CurrentIndex > _PitchCount - 1)
        {
            _CurrentIndex = 0;
        }
        return _CurrentIndex;
    }

    /// <summary>
    /// Applies the dark variant of the new color to team A only.
    /// </summary>
    private void OnTeamColorChange(TeamColorData _Newcolor)
    {
        SetPitchColor(Team.A, _Newcolor.m_TeamDarkColor);
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        switch (_Gamephase)
        {
            case GamePhase.KICKOFF:
                {
                    // Sets both sides from the team materials at each kickoff.
                    SetPitchColor(Team.A, m_PlayerManager.m_TeamAMaterial.m_TeamDarkColor);
                    SetPitchColor(Team.B, m_PlayerManager.m_TeamBMaterial.m_TeamDarkColor);
                }
                break;
        }
    }

    /// <summary>
    /// Exactly one pitch is left active when the index is in range.
    /// </summary>
    public void SwitchPitch(int _PitchIndex)
    {
        int _NbrOfPitch = m_Pitches.Length;
        for (int i = 0; i < _NbrOfPitch; i++)
        {
            if (i == _PitchIndex)
            {
                m_Pitches[i].gameObject.SetActive(true);
            }
            else
            {
                m_Pitches[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Colors every pitch, active or not, so switching pitches keeps the colors. A Team value other
    /// than A or B changes nothing.
    /// </summary>
    public void SetPitchColor(Team _Team, Color _ColorTeam)
    {
        int _NbrOfPitch = m_Pitches.Length;
        for (int i = 0; i < _NbrOfPitch; i++)
        {
            if (_Team == Team.A)
            {
                m_Pitches[i].SetColor(Team.A, _ColorTeam);
            }
            else if (_Team == Team.B)
            {
                m_Pitches[i].SetColor(Team.B, _ColorTeam);
            }
        }
    }
}
