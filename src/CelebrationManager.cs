/*
 * Drives the shop stage and the end-of-match stage. Awake caches six puppets found among the
 * children and binds to phase, inventory and shop-category events. Phase changes then decide which
 * side won and which animation each puppet plays. Shop events drive the shop puppet alone.
 * Animation names come from one map keyed by celebration type, and opponents pick from it by
 * position, so its entry order matters. The other singletons must exist before this object wakes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CelebrationManager : SingletonMB<CelebrationManager>
{
    /// <summary>
    /// Entry order is a rule: positions 0 and 1 are the losing poses and positions 2 onward are
    /// winning ones, which SetOpponents reaches through ElementAt.
    /// </summary>
    private Dictionary<CelebrationAnim, string> m_Celebrations = new Dictionary<CelebrationAnim, string>()
    {
        { CelebrationAnim.Sad,      "sad" },
        { CelebrationAnim.Idle,     "Idle" },
        { CelebrationAnim.Victory,  "victory" },
        { CelebrationAnim.Chicken,  "dance_01_Chicken" },
        { CelebrationAnim.HipHop,   "dance_02_HipHop" },
        { CelebrationAnim.Robot,    "dance_03_Robot" },
        { CelebrationAnim.Thriller, "dance_04_Thriller" },
        { CelebrationAnim.Wave,     "dance_05_Wave" },
        { CelebrationAnim.Jump,     "dance_06_Jump" }
    };

    [SerializeField] private GameObject m_CelebrationStage;
    private FSMManager                  m_FsmManager;
    private PlayerManager               m_PlayerManager;
    private InventoryManager            m_InventoryManager;
    private CelebrationAnim             m_UserCelebration;

    [SerializeField] private GameObject m_ShopStage;
    private Puppet                      m_ShopPuppet;
    private Puppet                      m_PlayerPuppet;
    private Puppet[]                    m_OpponnentPuppets;
    /// <summary>
    /// True while the shop shows the celebration category; it decides whether an inventory change
    /// replays the shop puppet's animation.
    /// </summary>
    private bool                        m_Animate;

    private void Awake()
    {
        // Inactive children are included, and matching indices pair a skin controller with a
        // celebration; fewer than six of either makes the indexing below throw.
        PlayerSkinController[] s_SkinController     = GetComponentsInChildren<PlayerSkinController>(true);
        Celebration[] s_Celebration                 = GetComponentsInChildren<Celebration>(true);

        // Get Puppets
        m_PlayerPuppet                              = new Puppet(s_SkinController[0], s_Celebration[0]);
        // Slot 0 is the player, slots 1 to 4 the opponents, slot 5 the shop puppet.
        m_OpponnentPuppets                          = new Puppet[4] 
                                                    {
                                                        new Puppet(s_SkinController[1], s_Celebration[1]),
                                                        new Puppet(s_SkinController[2], s_Celebration[2]),
                                                        new Puppet(s_SkinController[3], s_Celebration[3]),
                                                        new Puppet(s_SkinController[4], s_Celebration[4])
                                                    };
        m_ShopPuppet                                = new Puppet(s_SkinController[5], s_Celebration[5]);

        // Get Managers
        m_FsmManager                                = SingletonMB<FSMManager>.Instance;
        m_PlayerManager                             = SingletonMB<PlayerManager>.Instance;
        m_InventoryManager                          = SingletonMB<InventoryManager>.Instance;
        m_FsmManager.onGamePhaseChanged             += GamePhaseChanged;
        m_InventoryManager.OnCelebrationChanged     += OnCelebrationChanged;

        // Bind
        SingletonMB<ShopView>.Instance.OnShopCategoryChange += OnShopCategoryChanged;
    }

    private void Start()
    {
        for (int s_Index = 0; s_Index < m_OpponnentPuppets.Length; s_Index++)
        {
            m_OpponnentPuppets[s_Index].SkinController.RefreshSkins(false);
        }
        m_PlayerPuppet.SkinController.RefreshSkins(false);
        m_ShopPuppet.SkinController.RefreshSkins(true);
    }

    #region SHOP
    private void OnShopCategoryChanged(ShopView.EShopCategory _Newcategory, ShopView.EShopCategory _Oldcategory)
    {
        // Any category change shows the shop stage, including when leaving the celebration tab;
        // only the animation differs.
        ActiveShopPuppet(true);

        m_Animate = (_Newcategory == ShopView.EShopCategory.CELEBRATION);
            
        if (!m_Animate)
        {
            m_ShopPuppet.Celebration.PlayAnimation(m_Celebrations[CelebrationAnim.Idle]);
        }
        else
        {
            // Plays the equipped celebration, found by its animation type; a type missing from the
            // map throws KeyNotFoundException.
            CelebrationAnim s_Anim          = m_InventoryManager.GetCelebration().m_CelebrationAnim;
            m_ShopPuppet.Celebration.PlayAnimation(m_Celebrations[s_Anim]);
        }
    }

    private void OnCelebrationChanged(CelebrationData _Newcelebration)
    {
        // Outside the celebration category the shop puppet stays on Idle, so equipping a
        // celebration there changes nothing visible.
        if (!m_Animate)
        {
            return;
        }

        CelebrationAnim s_Anim          = _Newcelebration.m_CelebrationAnim;
        m_ShopPuppet.Celebration.PlayAnimation(m_Celebrations[s_Anim]);
    }
    #endregion //SHOP

    #region END OF GAME
    private void GamePhaseChanged(GamePhase _Gamephase)
    {
        // Each phase change sets both stages: the shop stage is shown only in SHOP, the
        // celebration stage only in SUCCESS or FAILURE.
        ActiveShopPuppet(_Gamephase == GamePhase.SHOP);

        ActivateCelebration(_Gamephase == GamePhase.FAILURE || _Gamephase == GamePhase.SUCCESS);
        switch (_Gamephase)
        {
            // SUCCESS means the user's side, Team A, won; FAILURE gives the win to Team B, the
            // opponents.
            case GamePhase.SUCCESS:
                DisplayVictory(Team.A);
                break;

            case GamePhase.FAILURE:
                DisplayVictory(Team.B);
                break;
        }
    }

    /// <summary>
    /// Any team other than A counts as an opponent win. Whichever side won, the player wears Team
    /// A's skin and material and the opponents wear Team B's.
    /// </summary>
    public void DisplayVictory(Team _Team)
    {
        ActivateCelebration(true);

        if (_Team == Team.A)
        {
            SetUser(true);
            SetOpponents(false);
        }
        else
        {
            SetUser(false);
            SetOpponents(true);
        }
    }

    private void SetUser(bool _IsVictory)
    {
        m_PlayerPuppet.SkinController.ActiveSkin(m_PlayerManager.m_TeamASkinIndex);
        m_PlayerPuppet.SkinController.Material = m_PlayerManager.m_TeamAMaterial.m_TeamMat;

        // A winning player shows the equipped celebration; a losing one plays the sad clip.
        if (_IsVictory)
        {
            CelebrationAnim s_Anim = m_InventoryManager.GetCelebration().m_CelebrationAnim;
            m_PlayerPuppet.Celebration.PlayAnimation(m_Celebrations[s_Anim]);
        }
        else
            m_PlayerPuppet.Celebration.PlayAnimation(m_Celebrations[CelebrationAnim.Sad]);
    }

    private void SetOpponents(bool _IsVictory)
    {
        for (int s_Index = 0; s_Index < m_OpponnentPuppets.Length; s_Index++)
        {
            m_OpponnentPuppets[s_Index].SkinController.ActiveSkin(m_PlayerManager.m_TeamBSkinIndex);
            m_OpponnentPuppets[s_Index].SkinController.Material = m_PlayerManager.m_TeamBMaterial.m_TeamMat;

            if (_IsVictory)
            {
                // Integer Random.Range excludes the maximum, so with nine entries this yields 2 to
                // 8: victory or one of the six dances, never sad or idle. Each opponent draws on
                // its own.
                int s_AnimIndex = UnityEngine.Random.Range(2, m_Celebrations.Count);
                string s_AnimationName = m_Celebrations.ElementAt(s_AnimIndex).Value;
                m_OpponnentPuppets[s_Index].Celebration.PlayAnimation(s_AnimationName);
            }
            else
            {
                // Yields 0 or 1, so a losing opponent plays sad or idle.
                int s_AnimIndex  = UnityEngine.Random.Range(0, 2);
                string s_AnimationName = m_Celebrations.ElementAt(s_AnimIndex).Value;
                m_OpponnentPuppets[s_Index].Celebration.PlayAnimation(s_AnimationName);
            }
        }
    }
    #endregion //END OF GAME

    public void ActiveShopPuppet(bool _IsActive)
    {
        m_ShopStage.SetActive(_IsActive);
    }

    public void ActivateCelebration(bool _IsActive)
    {
        for (int s_Index = 0; s_Index < m_OpponnentPuppets.Length; s_Index++)
        {
            m_CelebrationStage.SetActive(_IsActive);
        }
    }
}
