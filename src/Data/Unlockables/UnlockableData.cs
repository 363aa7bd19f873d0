using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop item unlocked by reaching m_UnlockingValue on its unlocking method. Progress, unlocked and
/// novelty flags are stored in PlayerPrefs under m_Key; Load must run before they are used.
/// </summary>
public abstract class UnlockableData : ScriptableObject
{
    public enum EUnlockingMethod
    {
        CURRENCY,
        PLAY_DAYS,
        REACH_RANK,
        PLAYED_GAMES,
        WIN,
        TACKLE,
        INTERCEPTION,
        BALL_POSSESSION,
        DISTANCE,
        SCORE_TOUCHDOWN,
        SCORE_OVERTIME_TOUCHDOWN,
    }

    /// <summary>
    /// ONE_GAME progress starts again at each game's end unless reached; LIFETIME progress adds up.
    /// </summary>
    public enum EUnlockingTimeframe
    {
        ONE_GAME,
        LIFETIME,
    }

    private const string c_ProgressSuffix   = "_progress";
    private const string c_UnlockedSuffix   = "_unlocked";
    private const string c_NoveltySuffix    = "_novelty";

    /// <summary>
    /// Raised when any item's novelty flag changes.
    /// </summary>
    public static Action OnItemNoveltyChanged = delegate { };

    public string               m_Key;
    public EUnlockingMethod     m_UnlockingMethod;
    public EUnlockingTimeframe  m_UnlockingTimeframe = EUnlockingTimeframe.LIFETIME;
    /// <summary>
    /// The progress that unlocks the item; 0 or less: unlocked from the start.
    /// </summary>
    public float                m_UnlockingValue;
    [SerializeField]
    private Sprite              m_Icon;

    private PersistentVariable<bool>    m_Unlocked;
    private PersistentVariable<bool>    m_Novelty;
    private float                       m_Progress;

    /// <summary>
    /// Reads the stored state. An item with nothing to reach is unlocked at once, without novelty.
    /// </summary>
    public void Load()
    {
        m_Unlocked  = new PersistentVariable<bool>(m_Key + c_UnlockedSuffix, false);
        m_Novelty   = new PersistentVariable<bool>(m_Key + c_NoveltySuffix, false);
        m_Progress  = PlayerPrefs.GetFloat(m_Key + c_ProgressSuffix, 0f);

        if (!m_Unlocked.Value && m_UnlockingValue <= 0f)
            m_Unlocked.Value = true;
    }

    /// <summary>
    /// Stored progress toward m_UnlockingValue; reaching it unlocks the item and marks it new.
    /// </summary>
    public float Progress
    {
        get { return m_Progress; }
        set
        {
            m_Progress = value;
            PlayerPrefs.SetFloat(m_Key + c_ProgressSuffix, m_Progress);
            PlayerPrefs.Save();

            if (!Unlocked && m_Progress >= m_UnlockingValue)
            {
                m_Unlocked.Value = true;
                Novelty = true;
            }
        }
    }

    public bool Unlocked
    {
        get { return m_Unlocked.Value; }
    }

    /// <summary>
    /// Unlocked and not seen in the shop yet.
    /// </summary>
    public bool Novelty
    {
        get { return m_Novelty.Value; }
        set
        {
            if (m_Novelty.Value == value)
                return;
            m_Novelty.Value = value;
            OnItemNoveltyChanged();
        }
    }

    /// <summary>
    /// Shows the item's icon on a shop button.
    /// </summary>
    public virtual void Show(Image _Image)
    {
        _Image.sprite = m_Icon;
        _Image.color  = Color.white;
    }
}
