using UnityEngine;
using UnityEngine.UI;

namespace Voodoo.LevelViews
{
    /// <summary>
    /// The victory screen: a rewarded video for bonus XP, and continue, which shows an interstitial
    /// and reloads the game.
    /// </summary>
    public class SuccessView : SingletonMB<SuccessView>
    {
        [SerializeField] private GameObject m_Panel = default;
        [SerializeField] private Button m_BonusButton = default;
        [SerializeField] private Button m_ContinueButton = default;

        private void Awake()
        {
            FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;
            m_BonusButton.onClick.AddListener(OnBonus);
            m_ContinueButton.onClick.AddListener(OnContinue);
        }

        private void OnGamePhaseChanged(GamePhase _GamePhase)
        {
            m_Panel.SetActive(_GamePhase == GamePhase.SUCCESS);
            if (_GamePhase == GamePhase.SUCCESS)
                ShowBonusButton();
        }

        /// <summary>
        /// The bonus is claimed once; AdsManager shows the button again when the video was not
        /// watched.
        /// </summary>
        private void OnBonus()
        {
            m_BonusButton.gameObject.SetActive(false);
            AdsManager.Instance.ShowRV(GamePhase.SUCCESS);
        }

        public void ShowBonusButton()
        {
            m_BonusButton.gameObject.SetActive(true);
        }

        private void OnContinue()
        {
            AdsManager.Instance.ShowFS();
        }
    }
}
