/*
 * Draws one dot of a match series: a background sprite and text color chosen by result, a
 * validated or canceled icon, an optional cup and match number. Show sets all of these from a
 * MatchResult and can animate the icon filling in, FadeSuccess later drains the validated icon,
 * and SetSize scales from the width cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class MatchSerieDot : MonoBehaviour
{
    public enum EDisplayMode
    {
        BLACK,
        YELLOW
    }

    public enum ESize
    {
        BIG,
        NORMAL,
    }

    [Header("Base binds")]
    public Image m_Background;
    public TextMeshProUGUI m_CenterText;

    [Header("Colors Scheme Options")]
    public EDisplayMode m_VisualMode;
    /// <summary>
    /// Indexed by (int)EDisplayMode, so each array needs an entry for BLACK (0) and YELLOW (1).
    /// </summary>
    public Sprite[] m_BackgroundSprite;
    public Color[] m_TextColor;

    [Header("Icons")]
    public GameObject m_Cup;
    public Image m_Validated;
    public Image m_Canceled;

    private RectTransform m_Rect;

    private float m_Size;

    #region getters & setters

    public RectTransform RectTransform { get { if(m_Rect == null) {m_Rect = GetComponent<RectTransform>();} return m_Rect; } }

    #endregion

    #region unity callbacks

    private void Awake() {
        m_Size = RectTransform.sizeDelta.x;
    }

    #endregion

    #region public API

    public void Show(int _MatchNumber, MatchResult _Result, bool _Cup, bool _LatestEntry)
    {
        EDisplayMode currMode = EDisplayMode.BLACK;

        // Only a draw on a dot set to YELLOW gets the yellow scheme; every other case uses black.
        if (_Result == MatchResult.Draw)
            if (m_VisualMode == EDisplayMode.YELLOW)
                currMode = EDisplayMode.YELLOW;

        m_Background.sprite = m_BackgroundSprite[(int)currMode];
        m_CenterText.color = m_TextColor[(int)currMode];

        m_Validated.gameObject.SetActive(_Result == MatchResult.Success);
        m_Canceled.gameObject.SetActive(_Result == MatchResult.Defeat);

        m_Cup.SetActive(_Cup);

        // A number shows only for a draw without a cup and with a positive number: 3 shows "3",
        // but 0 leaves the text empty.
        if (_Result == MatchResult.Draw && !_Cup && _MatchNumber > 0)
        {
            m_CenterText.text = _MatchNumber.ToString();
        }
        else
        {
            m_CenterText.text = string.Empty;
        }

        gameObject.SetActive(true);

        if (_LatestEntry)
        {
            Image icon = (_Result == MatchResult.Success) ? m_Validated : m_Canceled;

            // Starting from zero lets the tween fill the icon over 0.2 s after 0.3 s;
            // SetUpdate(true) keeps it running while time scale is zero.
            icon.fillAmount = 0;                               
            icon.DOFillAmount(1, 0.2f).SetDelay(0.3f).SetUpdate(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void FadeSuccess(int _MatchNumber)
    {
        if (_MatchNumber > 0)
            m_CenterText.text = _MatchNumber.ToString();

        m_Validated.DOFillAmount(0, 0.2f).SetDelay(0.8f).SetUpdate(true);
    }

    public void SetSize(ESize _Size)
    {
        Vector2 size = new Vector2(m_Size, m_Size);
        switch (_Size)
        {
            case ESize.BIG:
                // BIG is 1.6 times the Awake width on both axes, so 50 becomes 80.
                size *= 1.6f;
                break;
            case ESize.NORMAL:
                break;
        }
        RectTransform.sizeDelta = size;
    }

    #endregion
}
