/*
 * One skin variant under a player. It is active only while its ID matches the selected skin, and
 * it swaps the team material into one slot of its mesh. While IsSkinRefreshed is true, it follows
 * the inventory's skin and team-colour events.
 */
using UnityEngine;

[DefaultExecutionOrder(10)]
public class PlayerSkin : MonoBehaviour
{
    private InventoryManager m_InventoryManager;

    public int m_SkinID;
    public int m_MaterialIndex;

    [SerializeField]
    private SkinnedMeshRenderer m_SkinColor;

    private Material m_Material;
    private Animator m_Animator;

    private bool m_IsSkinRefreshed;

    public Animator Animator
    {
        get { return m_Animator; }
        set { m_Animator = value; }
    }

    public Material Material
    {
        get { return m_Material; }
        set
        {
            m_Material = value;

            // Renderer.materials returns a copy of the array, so the slot is replaced and the
            // whole array assigned back.
            Material[] materials = m_SkinColor.materials;
            materials[m_MaterialIndex] = value;
            m_SkinColor.materials = materials;
        }
    }

    public bool IsSkinRefreshed
    {
        get { return m_IsSkinRefreshed; }
        set
        {
            // The setter acts only on a real change, so handlers are never added or removed twice.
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

    private void Awake()
    {
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        m_Animator = GetComponent<Animator>();

        // It subscribes before possibly deactivating itself, so a hidden variant can still be
        // reactivated by OnPlayerSkinChanged.
        IsSkinRefreshed = true;
        gameObject.SetActive(m_InventoryManager.GetPlayerSkin().m_SkinID == m_SkinID);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the inventory manager from calling handlers on a destroyed object.
        IsSkinRefreshed = false;
    }

    private void SubscribeEvents(bool _IsSubscribed)
    {
        if (_IsSubscribed)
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
        Material = _Newcolor.m_TeamMat;
    }

    private void OnPlayerSkinChanged(PlayerSkinData _Data)
    {
        CheckActivation(_Data.m_SkinID);
        // Reapplies the stored material to this variant's slot after the activation check.
        Material = m_Material;
    }

    public void CheckActivation(int _Index)
    {
        gameObject.SetActive(_Index == m_SkinID);
    }
}
