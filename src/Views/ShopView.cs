using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: one tab per category, its items on the item buttons (an unlocked item is equipped on
/// click, a locked one only previewed), and the in-app products.
/// </summary>
public class ShopView : SingletonMB<ShopView>
{
    public enum EShopCategory
    {
        COLOR,
        BALL,
        CELEBRATION,
        SKIN
    }

    #region ATTRIBUTES
    public delegate void OnShopCategoryChangeEvent(EShopCategory _NewCategory, EShopCategory _OldCategory);
    public event OnShopCategoryChangeEvent OnShopCategoryChange;

    [SerializeField] private GameObject m_Panel = default;
    [SerializeField] private ShopCategoryButton[] m_CategoryButtons = default;
    [SerializeField] private ShopItemButton[] m_ItemButtons = default;
    [SerializeField] private Button m_CloseButton = default;
    /// <summary>
    /// A product button buys the product of m_ProductIDs at the same index.
    /// </summary>
    [SerializeField] private Button[] m_ProductButtons = default;
    [SerializeField] private string[] m_ProductIDs = default;

    private EShopCategory m_Category = EShopCategory.COLOR;
    private InventoryManager m_InventoryManager;
    #endregion

    #region UNITY CALLBACKS
    private void Awake()
    {
        m_InventoryManager = InventoryManager.Instance;
        FSMManager.Instance.onGamePhaseChanged += OnGamePhaseChanged;

        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            m_CategoryButtons[i].GetComponent<Button>().onClick.AddListener(m_CategoryButtons[i].Click);
        }

        for (int i = 0; i < m_ItemButtons.Length; i++)
        {
            m_ItemButtons[i].GetComponent<Button>().onClick.AddListener(m_ItemButtons[i].Click);
            m_ItemButtons[i].OnClick = OnItemClicked;
        }

        for (int i = 0; i < m_ProductButtons.Length; i++)
        {
            string _ProductID = m_ProductIDs[i];
            m_ProductButtons[i].onClick.AddListener(() => IAPManager.Instance.Purchase(_ProductID));
        }

        m_CloseButton.onClick.AddListener(Close);
    }
    #endregion

    #region PHASES
    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        m_Panel.SetActive(_GamePhase == GamePhase.SHOP);

        if (_GamePhase == GamePhase.SHOP)
            ChangeCategory(m_Category);
    }

    /// <summary>
    /// Every category shows its equipped item again, then the game goes back to the main menu.
    /// </summary>
    private void Close()
    {
        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            m_InventoryManager.ResetPreview(m_CategoryButtons[i].m_Category);
        }
        FSMManager.Instance.ChangePhase(GamePhase.MAIN_MENU);
    }
    #endregion

    #region CATEGORIES
    public void ChangeCategory(EShopCategory _Category)
    {
        EShopCategory _OldCategory = m_Category;
        m_InventoryManager.ResetPreview(_OldCategory);
        m_Category = _Category;

        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            m_CategoryButtons[i].SetActive(m_CategoryButtons[i].m_Category == _Category);
        }

        UnlockableData[] _Items = m_InventoryManager.GetCategoryData(_Category);
        int _Equipped = m_InventoryManager.GetEquippedID(_Category);
        for (int i = 0; i < m_ItemButtons.Length; i++)
        {
            if (i < _Items.Length)
            {
                m_ItemButtons[i].m_ID = i;
                m_ItemButtons[i].Load(_Items[i]);
                m_ItemButtons[i].SetSelected(i == _Equipped);
            }
            else
            {
                m_ItemButtons[i].Unload();
            }
        }

        RefreshNovelties();

        if (OnShopCategoryChange != null)
            OnShopCategoryChange(_Category, _OldCategory);
    }

    private void RefreshNovelties()
    {
        for (int i = 0; i < m_CategoryButtons.Length; i++)
        {
            UnlockableData[] _Items = m_InventoryManager.GetCategoryData(m_CategoryButtons[i].m_Category);
            bool _Novelty = false;
            for (int j = 0; j < _Items.Length; j++)
            {
                _Novelty |= _Items[j].Novelty;
            }
            m_CategoryButtons[i].SetNovelty(_Novelty);
        }
    }
    #endregion

    #region ITEMS
    /// <summary>
    /// The clicked item is seen, so it is no longer new. The selection mark follows the item shown.
    /// </summary>
    private void OnItemClicked(int _ID)
    {
        UnlockableData _Item = m_InventoryManager.GetCategoryData(m_Category)[_ID];
        _Item.Novelty = false;

        // Equip shows the item only when it changes; the equipped item after a preview is shown
        // again by resetting the preview.
        if (_Item.Unlocked && m_InventoryManager.GetEquippedID(m_Category) == _ID)
            m_InventoryManager.ResetPreview(m_Category);
        else if (_Item.Unlocked)
            m_InventoryManager.Equip(m_Category, _ID);
        else
            m_InventoryManager.Preview(m_Category, _ID);

        for (int i = 0; i < m_ItemButtons.Length; i++)
        {
            m_ItemButtons[i].SetSelected(i == _ID);
            m_ItemButtons[i].Refresh();
        }
        RefreshNovelties();
    }
    #endregion
}
