/*
 * Shows the user's currency in a panel that FSMManager's phase event turns on in the main menu,
 * shop, success and failure phases and off in every other phase. The label keeps the last number
 * passed to SetCurrency.
 */
using TMPro;
using UnityEngine;

namespace Voodoo.LevelViews
{
    /// <summary>
    /// The user's currency, shown outside the match: menu, shop and end screens.
    /// </summary>
    public class CurrencyView : SingletonMB<CurrencyView>
    {
        [SerializeField] private GameObject m_Panel = default;
        [SerializeField] private TextMeshProUGUI m_CurrencyText = default;

        private void Awake()
        {
            // The panel keeps the state it has in the scene until the first phase change that
            // arrives after Awake.
            FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        }

        private void OnGamePhaseChanged(GamePhase _GamePhase)
        {
            m_Panel.SetActive(_GamePhase == GamePhase.MAIN_MENU || _GamePhase == GamePhase.SHOP
                           || _GamePhase == GamePhase.SUCCESS || _GamePhase == GamePhase.FAILURE);
        }

        public void SetCurrency(int _Currency)
        {
            m_CurrencyText.text = _Currency.ToString();
        }
    }
}
