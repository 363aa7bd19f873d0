/*
 * Connects the main menu's Play and Shop buttons to phase requests on FSMManager. The menu panel
 * shows only in the MAIN_MENU phase and hides in any other phase that the phase event reports.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: Play starts a match, Shop opens the shop.
/// </summary>
public class MenuView : SingletonMB<MenuView>
{
    [SerializeField] private GameObject m_Panel = default;
    [SerializeField] private Button m_PlayButton = default;
    [SerializeField] private Button m_ShopButton = default;

    private void Awake()
    {
        FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        m_PlayButton.onClick.AddListener(() => FSMManager.Instance.ChangePhase(GamePhase.GAME));
        m_ShopButton.onClick.AddListener(() => FSMManager.Instance.ChangePhase(GamePhase.SHOP));
    }

    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        m_Panel.SetActive(_GamePhase == GamePhase.MAIN_MENU);
    }
}
