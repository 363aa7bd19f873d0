using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After a defeat: the extra time offer (a rewarded video replays the end of the match, skipping or
/// letting the countdown run out ends it), then the defeat screen, whose continue shows an
/// interstitial and reloads the game.
/// </summary>
public class FailureView : SingletonMB<FailureView>
{
    #region ATTRIBUTES
    private const float c_OfferDuration = 10f;

    [Header("Extra time offer")]
    [SerializeField] private GameObject m_ExtraTimePanel = default;
    [SerializeField] private RVButton m_WatchButton = default;
    [SerializeField] private Button m_SkipButton = default;

    [Header("Defeat")]
    [SerializeField] private GameObject m_FailurePanel = default;
    [SerializeField] private Button m_ContinueButton = default;
    #endregion

    #region UNITY CALLBACKS
    private void Awake()
    {
        FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        m_WatchButton.GetComponent<Button>().onClick.AddListener(OnWatch);
        m_SkipButton.onClick.AddListener(OnSkip);
        m_ContinueButton.onClick.AddListener(() => AdsManager.Instance.ShowFS());
    }
    #endregion

    #region PHASES
    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        StopAllCoroutines();
        m_ExtraTimePanel.SetActive(_GamePhase == GamePhase.EXTRATIME);
        m_FailurePanel.SetActive(_GamePhase == GamePhase.FAILURE);

        if (_GamePhase == GamePhase.EXTRATIME)
        {
            m_WatchButton.StartCountDownAnimation();
            StartCoroutine(OfferCountdown());
        }
    }

    /// <summary>
    /// Counted in real time, as the button's outline drains.
    /// </summary>
    private IEnumerator OfferCountdown()
    {
        yield return new WaitForSecondsRealtime(c_OfferDuration);
        OnSkip();
    }
    #endregion

    #region EXTRA TIME
    /// <summary>
    /// A watched video loads the extra time (KICKOFF hides the offer); otherwise skip stays open.
    /// </summary>
    private void OnWatch()
    {
        StopAllCoroutines();
        m_WatchButton.StopCountdownAnimation();
        AdsManager.Instance.ShowRV(GamePhase.FAILURE);
    }

    private void OnSkip()
    {
        if (FSMManager.Instance.currentPhase != GamePhase.EXTRATIME)
            return;

        StopAllCoroutines();
        Managers.GameManager.Instance.LoadGameOver();
    }
    #endregion
}
