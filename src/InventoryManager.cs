/*
 * Loads every customization asset (ball skins, team colors, player skins and celebrations) from
 * Resources and keeps one persisted equipped index per shop category. Awake builds the combined
 * Items list and loads each item's saved state. It then creates the per-category persistent
 * variables, starts an InventoryTracker that advances unlock progress, and works out whether any
 * item is flagged as new. Equip saves the index and calls ResetPreview, which calls Preview.
 * Preview invokes that category's change delegate with the asset it looks up. The getters index
 * straight into the per-category arrays, so an ID is a position in its category array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryManager : SingletonMB<InventoryManager>
{
    public delegate void OnBallSkinChangedEvent(BallSkinData _NewBallSkin);
    public delegate void OnCelebrationChangedEvent(CelebrationData _NewCelebration);
    public delegate void OnPlayerSkinChangedEvent(PlayerSkinData _NewPlayerSkin);
    public delegate void OnTeamColorChangedEvent(TeamColorData _NewColor);

    private const string c_KeySuffix = "_equipped";

    /// <summary>
    /// Entries follow Enum.GetNames order and are read by casting a category to int. The two line
    /// up only while the enum values run 0, 1, 2 and so on. Each key is the category name plus the
    /// suffix, for example BALL_equipped.
    /// </summary>
    public List<PersistentVariable<int>> m_EquippedItems;

    public OnTeamColorChangedEvent OnTeamColorChanged;
    public OnBallSkinChangedEvent OnBallSkinChanged;
    public OnPlayerSkinChangedEvent OnPlayerSkinChanged;
    public OnCelebrationChangedEvent OnCelebrationChanged;
    private InventoryTracker m_Tracker;

    public List<UnlockableData> Items { get; private set; }

    public bool ContainsNovelty { get; private set; }

    private TeamColorData[] TeamColors { get; set; }

    private BallSkinData[] BallSkins { get; set; }

    private PlayerSkinData[] PlayerSkins { get; set; }

    private CelebrationData[] Celebrations { get; set; }


    private void Awake()
    {
        BallSkins = Resources.LoadAll<BallSkinData>("Customization/Balls");
        TeamColors = Resources.LoadAll<TeamColorData>("Customization/Colors");
        PlayerSkins = Resources.LoadAll<PlayerSkinData>("Customization/Players");
        Celebrations = Resources.LoadAll<CelebrationData>("Customization/Celebrations");

        // Capacity is the total of the four arrays. The add order only affects iteration order in
        // Items, not the per-category IDs.
        Items = new List<UnlockableData>(BallSkins.Length + TeamColors.Length + Celebrations.Length + PlayerSkins.Length);
        Items.AddRange(BallSkins);
        Items.AddRange(TeamColors);
        Items.AddRange(PlayerSkins);
        Items.AddRange(Celebrations);

        for (var i = 0; i < Items.Count; i++)
        {
            // Each item restores its saved state here, before the tracker and the novelty check
            // read it.
            Items[i].Load();
        }

        m_EquippedItems = new List<PersistentVariable<int>>();

        string[] _CategoryNames = Enum.GetNames(typeof(ShopView.EShopCategory));
        for (int i = 0; i < _CategoryNames.Length; i++)
        {
            m_EquippedItems.Add(new PersistentVariable<int>(_CategoryNames[i] + c_KeySuffix, 0));
        }

        // The tracker is created only after Items is filled, because StartTracking immediately
        // walks Items to set currency progress.
        m_Tracker = new InventoryTracker();
        m_Tracker.StartTracking();
        ContainsNovelty = CheckForNovelty();

        // This is a static event, so the handler is removed in OnDestroy; otherwise a destroyed
        // manager would still be referenced and called.
        UnlockableData.OnItemNoveltyChanged += this.OnItemNoveltyChanged;
    }

    private void Start()
    {
        // Counts a new play day, if there is one, using the tracker that Awake started.
        m_Tracker.CheckDays();
    }

    private void OnDestroy()
    {
        UnlockableData.OnItemNoveltyChanged -= this.OnItemNoveltyChanged;
    }

    private void OnItemNoveltyChanged()
    {
        ContainsNovelty = CheckForNovelty();
    }

    /// <summary>
    /// Returns true at the first item with Novelty set, and false for an empty Items list.
    /// </summary>
    private bool CheckForNovelty()
    {
        for (var i = 0; i < Items.Count; i++)
        {
            if (Items[i].Novelty) return true;
        }
        return false;
    }

    /// <summary>
    /// Equipping the current ID does nothing: there is no tracking event, no save and no preview.
    /// Otherwise the item is looked up by _ID in the category array before the new index is saved.
    /// </summary>
    public void Equip(ShopView.EShopCategory _Category, int _ID)
    {
        if (m_EquippedItems[(int)_Category].Value != _ID)
        {
            TrackingManager.Instance.TrackEquipItem(GetCategoryData(_Category)[_ID]);
            m_EquippedItems[(int)_Category].Value = _ID;
            ResetPreview(_Category);
        }
    }

    /// <summary>
    /// Shows the equipped item again by previewing its saved ID.
    /// </summary>
    public void ResetPreview(ShopView.EShopCategory _Category)
    {
        Preview(_Category, GetEquippedID(_Category));
    }

    /// <summary>
    /// Only notifies listeners and saves nothing. A category without a case here is ignored.
    /// </summary>
    public void Preview(ShopView.EShopCategory _Category, int _ID)
    {
        switch (_Category)
        {
            case ShopView.EShopCategory.COLOR:
                if (OnTeamColorChanged != null)
                    OnTeamColorChanged(GetTeamColor(_ID));
                break;
            case ShopView.EShopCategory.BALL:
                if (OnBallSkinChanged != null)
                    OnBallSkinChanged(GetBallSkin(_ID));
                break;
            case ShopView.EShopCategory.CELEBRATION:
                if (OnCelebrationChanged != null)
                    OnCelebrationChanged(GetCelebration(_ID));
                break;
            case ShopView.EShopCategory.SKIN:
                if (OnPlayerSkinChanged != null)
                    OnPlayerSkinChanged(GetPlayerSkin(_ID));
                break;
        }
    }

    public int GetEquippedID(ShopView.EShopCategory _Category)
    {
        return m_EquippedItems[(int)_Category].Value;
    }

    /// <summary>
    /// Returns the stored arrays themselves, and null for any other category value.
    /// </summary>
    public UnlockableData[] GetCategoryData(ShopView.EShopCategory _Category)
    {
        switch (_Category)
        {
            case ShopView.EShopCategory.COLOR:
                return TeamColors;
            case ShopView.EShopCategory.BALL:
                return BallSkins;
            case ShopView.EShopCategory.CELEBRATION:
                return Celebrations;
            case ShopView.EShopCategory.SKIN:
                return PlayerSkins;
            default:
                return null;
        }

    }

    public TeamColorData GetPlayerTeamColor()
    {
        return GetTeamColor(GetEquippedID(ShopView.EShopCategory.COLOR));
    }

    public TeamColorData GetTeamColor(int _ID)
    {
        return TeamColors[_ID];
    }

    /// <summary>
    /// Picks a random color for the other team. It first drops the equipped color by index, then
    /// drops every remaining color that shares its non-empty m_ColorFamily, then picks uniformly
    /// from what is left. For example, with 5 colors and equipped index 2 in a family that one
    /// other color shares, the pick is among 3.
    /// </summary>
    public TeamColorData GetOpponentTeamColor()
    {
        var _TeamColors = TeamColors.ToList();
        var _TeamColorID = GetEquippedID(ShopView.EShopCategory.COLOR);
        _TeamColors.RemoveAt(_TeamColorID);

        var _PlayerTeamColor = GetPlayerTeamColor();
        if (!string.IsNullOrEmpty(_PlayerTeamColor.m_ColorFamily))
        {
            _TeamColors.RemoveAll(x => string.Equals(_PlayerTeamColor.m_ColorFamily, x.m_ColorFamily));
        }

        var _ColorIndex = UnityEngine.Random.Range(0, _TeamColors.Count);
        return _TeamColors[_ColorIndex];
    }

    public BallSkinData GetBallSkin()
    {
        return GetBallSkin(GetEquippedID(ShopView.EShopCategory.BALL));
    }

    public BallSkinData GetBallSkin(int _ID)
    {
        return BallSkins[_ID];
    }

    public CelebrationData GetCelebration()
    {
        return GetCelebration(GetEquippedID(ShopView.EShopCategory.CELEBRATION));
    }

    public CelebrationData GetCelebration(int _ID)
    {
        return Celebrations[_ID];
    }

    public PlayerSkinData GetPlayerSkin()
    {
        return GetPlayerSkin(GetEquippedID(ShopView.EShopCategory.SKIN));
    }

    public PlayerSkinData GetPlayerSkin(int _ID)
    {
        return PlayerSkins[_ID];
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the index is always a valid position
    /// in PlayerSkins.
    /// </summary>
    public PlayerSkinData GetRandomTeamSkin()
    {
        var _SkinIndex = UnityEngine.Random.Range(0, PlayerSkins.Length);
        return PlayerSkins[_SkinIndex];
    }
}
