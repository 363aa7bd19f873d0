/*
 * Player-level manager of the skin variants. It keeps the selected skin index and team material,
 * and forwards Material and Animator to the selected PlayerSkin. ActiveSkin switches which variant
 * is shown, and RefreshSkins turns each variant's inventory subscription on or off.
 */
using System;
using UnityEngine;

[DefaultExecutionOrder(10)]
public class PlayerSkinController : MonoBehaviour, Celebration
{
    private InventoryManager m_InventoryManager;

    private int m_PlayerSkinIndex;
    private bool m_IsSkinRefreshed;

    [SerializeField]
    private PlayerSkin[] m_PlayerSkins;

    private Material m_Material;

    public bool IsSkinRefreshed
    {
        get { return m_IsSkinRefreshed; }
        set
        {
            if (value && m_IsSkinRefreshed == false)
            {
                m_IsSkinRefreshed = true;
                SubscribeEvents(true);
            }
            else if (!value && m_IsSkinRefreshed)
            {
                m_IsSkinRefreshed = false;
                SubscribeEvents(false);
            }
        }
    }

    public PlayerSkin PlayerSkin
    {
        get
        {
            if(m_PlayerSkins == null)
            {
                // Filling the array lazily lets the getter work even when called before Awake.
                m_PlayerSkins   = GetComponentsInChildren<PlayerSkin>(true);
            }

            // The skin ID is used directly as an array index, so child order must match skin IDs;
            // for example, ID 3 reads the fourth variant, and an ID at or beyond the count throws.
            return m_PlayerSkins[m_PlayerSkinIndex];
        }
    }

    public Material Material
    {
        set
        {
            m_Material = value;
            PlayerSkin.Material = m_Material;
        }
    }

    public Animator Animator
    {
        get { return PlayerSkin.Animator; }
        set { PlayerSkin.Animator = value; }
    }

    private void Awake()
    {
        m_PlayerSkins = GetComponentsInChildren<PlayerSkin>(true);
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;

        IsSkinRefreshed = true;

        m_PlayerSkinIndex = m_InventoryManager.GetPlayerSkin().m_SkinID;
        // The index must be set before this assignment, because the Material setter writes to the
        // variant at that index.
        Material = m_InventoryManager.GetPlayerTeamColor().m_TeamMat;
    }

    private void OnDestroy()
    {
        IsSkinRefreshed = false;
    }

    private void SubscribeEvents(bool _IsSubscribed)
    {
        if(_IsSubscribed)
        {
            m_InventoryManager.OnPlayerSkinChanged += OnPlayerSkinChanged;
            m_InventoryManager.OnTeamColorChanged += OnTeamColorChanged;
        }
        else
        {
            m_InventoryManager.OnPlayerSkinChanged -= OnPlayerSkinChanged;
            m_InventoryManager.OnTeamColorChanged -= OnTeamColorChanged;
        }
    }

    private void OnTeamColorChanged(TeamColorData _Newcolor)
    {
        // This only stores the new colour; it reaches a variant the next time the Material setter
        // runs, for example on a skin change.
        m_Material = _Newcolor.m_TeamMat;
    }

    private void OnPlayerSkinChanged(PlayerSkinData _SkinData)
    {
        m_PlayerSkinIndex = _SkinData.m_SkinID;
        // Moves the stored material onto the newly selected variant.
        Material = m_Material;
    }

    public void PlayAnimation(string _Animation)
    {
        // Each call sets a random playback speed between 0.7 and 1.3 before playing.
        Animator.speed = UnityEngine.Random.Range(0.7f, 1.3f);
        Animator.Play(_Animation);
    }

    /// <summary>
    /// Used when building the ragdoll to show the same skin; it updates both the index and each
    /// variant's active state.
    /// </summary>
    public void ActiveSkin(int _Index)
    {
        m_PlayerSkinIndex = _Index;

        for (int i = 0; i < m_PlayerSkins.Length; i++)
        {
            m_PlayerSkins[i].CheckActivation(_Index);
        }
    }

    public void RefreshSkins(bool _IsRefresh)
    {
        for (int i = 0; i < m_PlayerSkins.Length; i++)
        {
            // Passing false unsubscribes every variant, so they stop following inventory changes.
            m_PlayerSkins[i].IsSkinRefreshed = _IsRefresh;
        }
    }
}
