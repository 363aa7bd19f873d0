using System.Linq;
using EmptyGame.Misc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// What the engine would read from the scene files: the Preload scene (build index 0) and the Game
/// scene (build index 1) with their prefabs and inspector values.
/// </summary>
public static class GameScenes
{
    #region PITCH
    // Walls at x 311 and z 650 (PitchLimit); the ball's pitch and the touchdown lines inside them.
    private const float c_PitchSizeX = 300;
    private const float c_PitchSizeZ = 600;
    private const float c_TouchDownZ = 500;
    #endregion

    private static int s_PlayerSkinCount;
    private static int s_BallSkinCount;

    public static void Register()
    {
        SceneManager.RegisterScene("Preload", 0, BuildPreload);
        SceneManager.RegisterScene("Game", 1, BuildGame);
    }

    #region PRELOAD
    private static void BuildPreload()
    {
        Add<Preload>(Node("Preload"));
        Add<IAPManager>(Node("IAPManager"));
    }
    #endregion

    #region GAME
    private static void BuildGame()
    {
        s_PlayerSkinCount = Resources.LoadAll<PlayerSkinData>("Customization/Players").Length;
        s_BallSkinCount = Resources.LoadAll<BallSkinData>("Customization/Balls").Length;

        GameObject l_Canvas = UINode("Canvas", null);

        Add<FSMManager>(Node("FSMManager"));
        Add<Managers.GameManager>(Node("GameManager"), ("m_ExtraTimeDuration", 10));
        Add<GameModeManager>(Node("GameModeManager"));
        Add<MapManager>(Node("MapManager"));
        Add<UserInfo>(Node("UserInfo"));
        Add<InventoryManager>(Node("InventoryManager"));
        Add<RankingManager>(Node("RankingManager"), ("m_RankData", Resources.Load<RankData>("Ranks")));
        Add<TrackingManager>(Node("TrackingManager"));
        Add<GATracker>(Node("GATracker"));
        Add<AdsManager>(Node("AdsManager"));
        Add<ForcePreload>(Node("ForcePreload"));
        Add<ActionDelayManager>(Node("ActionDelayManager"), ("m_ActionDelayPrefab", ActionDelayPrefab()));
        Add<FXManager>(Node("FXManager"), ("m_FxShockWavePrefab", EffectPrefab("ShockWave", 1f)));

        BuildPitch();
        BuildBall(l_Canvas);
        BuildCamera();
        BuildPlayers();
        BuildCelebrations();
        BuildViews(l_Canvas);

        Animator l_Hand = Child<Animator>("Hand", UINode("HandsLoop", l_Canvas));
        Add<HandsLoop>(l_Hand.transform.parent.gameObject, ("m_Animator", l_Hand));
        Add<ScreenShaker>(l_Canvas);
    }

    private static void BuildPitch()
    {
        GameObject l_Manager = Node("PitchManager");
        Pitch[] l_Pitches = new Pitch[2];
        for (int i = 0; i < l_Pitches.Length; i++)
        {
            GameObject l_Pitch = Node("Pitch" + i, l_Manager);
            l_Pitches[i] = Add<Pitch>(l_Pitch,
                ("m_TouchdownAreaTeamA", Renderer<MeshRenderer>("TouchdownAreaA", l_Pitch)),
                ("m_TouchdownAreaTeamB", Renderer<MeshRenderer>("TouchdownAreaB", l_Pitch)));
        }
        Add<PitchManager>(l_Manager, ("m_Pitches", l_Pitches));

        // The walls' rigidbody gathers its children's triggers on PitchLimit.
        GameObject l_Limit = Node("PitchLimit");
        Add<Rigidbody>(l_Limit).isKinematic = true;
        foreach (string l_Wall in new[] { "Right", "Left", "Front", "Back", "Ceiling" })
            Child<BoxCollider>(l_Wall, l_Limit).isTrigger = true;
        Add<PitchLimit>(l_Limit);

        foreach (Team l_Team in new[] { Team.A, Team.B })
        {
            float l_Z = (l_Team == Team.A ? -1 : 1) * (c_TouchDownZ + c_PitchSizeZ) / 2;
            GameObject l_Area = Node("TouchDownArea" + l_Team, null, new Vector3(0, 0, l_Z));
            BoxCollider l_Box = Add<BoxCollider>(l_Area);
            l_Box.isTrigger = true;
            l_Box.size = new Vector3(c_PitchSizeX * 2, 50, c_PitchSizeZ - c_TouchDownZ);
            Add<TouchDownArea>(l_Area).m_Team = l_Team;
        }
    }

    private static void BuildBall(GameObject _Canvas)
    {
        GameObject l_BallObject = Node("Ball", null, Vector3.up * 5);
        Add<Rigidbody>(l_BallObject);
        Add<SphereCollider>(l_BallObject).radius = 4;
        Ball l_Ball = Add<Ball>(l_BallObject, ("m_Team", Team.None));
        l_Ball.m_PitchSizeX = c_PitchSizeX;
        l_Ball.m_PitchSizeZ = c_PitchSizeZ;
        l_Ball.m_TouchDownPositionZ = c_TouchDownZ;
        for (int i = 0; i < s_BallSkinCount; i++)
        {
            GameObject l_Skin = Node("BallSkin" + i, l_BallObject);
            Add<BallSkin>(l_Skin).m_SkinID = i;
            Child<TrailRenderer>("Trail", l_Skin);
        }

        GameObject l_Hud = Node("BallHUD");
        GameObject l_GroundSign = Renderer<MeshRenderer>("GroundSign", l_Hud).gameObject;
        Add<BallHUD>(l_Hud,
            ("m_NeutralColor", Color.white),
            ("m_TeamAColor", Color.blue),
            ("m_TeamBColor", Color.red),
            ("m_GroundSignTransform", l_GroundSign.transform),
            ("m_HUDSignVisual", Image("BallMarker", _Canvas)),
            ("m_offsetBot", 0f));
    }

    private static void BuildCamera()
    {
        GameObject l_Rig = Node("MainCamera");
        GameObject l_Shake = Node("CameraShake", l_Rig);
        Add<CameraShake>(l_Shake);
        GameObject l_CameraObject = Node("Camera", l_Shake);
        l_CameraObject.tag = "MainCamera";
        Camera l_Camera = Add<Camera>(l_CameraObject);
        l_Camera.fieldOfView = 60;
        l_Camera.nearClipPlane = 0.3f;
        Child<ParticuleSystemController>("FxRankUp", l_Rig);

        CameraData l_Follow = new CameraData();
        Set(l_Follow, "m_Position", new Vector3(0, 140, -170));
        Set(l_Follow, "m_VerticalRotation", 35f);
        Set(l_Follow, "m_HorizontalRotation", 0f);
        Add<MainCamera>(l_Rig,
            ("m_CameraSettings", new[] { l_Follow }),
            ("m_CameraIndex", 0),
            ("m_TouchdownRotationSpeed", 20f));
    }
    #endregion

    #region PLAYERS
    private static void BuildPlayers()
    {
        GameObject l_Manager = Node("PlayerManager");
        GameObject l_SpawnersA = Node("TeamASpawners", l_Manager);
        GameObject l_SpawnersB = Node("TeamBSpawners", l_Manager);
        Vector3[] l_Spawns = { new Vector3(0, 0, 60), new Vector3(-120, 0, 120), new Vector3(120, 0, 120), new Vector3(-60, 0, 260), new Vector3(60, 0, 260) };
        for (int i = 0; i < l_Spawns.Length; i++)
        {
            Child<Spawner>("SpawnA" + i, l_SpawnersA).transform.position = new Vector3(l_Spawns[i].x, 0, -l_Spawns[i].z);
            Child<Spawner>("SpawnB" + i, l_SpawnersB).transform.position = l_Spawns[i];
        }
        Add<TeamSpawnManager>(l_Manager, ("m_TeamASpawners", l_SpawnersA), ("m_TeamBSpawners", l_SpawnersB));
        Add<TeamRandomizer>(l_Manager,
            ("m_UserCaracs", Resources.Load<CharacterData>("Characters/User")),
            ("m_RandomTeamA", Resources.Load<RandomTeam>("Teams/TeamA")),
            ("m_RandomTeamB", Resources.Load<RandomTeam>("Teams/TeamB")));
        Add<TeamGenerator>(l_Manager,
            ("m_OpponentTeamsEasy", Resources.LoadAll<TeamData>("Opponents/Easy")),
            ("m_OpponentTeamsHard", Resources.LoadAll<TeamData>("Opponents/Hard")));
        BuildPlayerGenerator(l_Manager);
        Add<PlayerManager>(l_Manager,
            ("m_PlayerPrefab", PlayerPrefab()),
            ("m_TeamRandomizer", l_Manager.GetComponent<TeamRandomizer>()),
            ("m_TeamGenerator", l_Manager.GetComponent<TeamGenerator>()),
            ("m_BallHUD", Object.FindObjectOfType<BallHUD>()),
            ("m_BehaviourCaracs", Resources.Load<BehaviourCaracsData>("Caracs/Allies")));
    }

    private static void BuildPlayerGenerator(GameObject _Manager)
    {
        PlayerGenerator l_Generator = Add<PlayerGenerator>(_Manager);
        foreach (string l_Level in new[] { "Step", "Min", "Average", "Max" })
        {
            Set(l_Generator, "m_" + l_Level + "Move", Resources.Load<CharacterData>("Generator/" + l_Level).m_MovementCaracs);
            Set(l_Generator, "m_" + l_Level + "Behaviour", Resources.Load<BehaviourCaracsData>("Generator/" + l_Level + "Behaviour"));
        }
    }

    private static GameObject PlayerPrefab()
    {
        return Engine.Prefab("Player", _Root =>
        {
            SkinnedPuppet(_Root);
            GameObject l_BallAnchor = Node("BallAnchor", _Root, new Vector3(0, 6, 9));

            Add<Rigidbody>(_Root).isKinematic = true;
            SphereCollider l_Collider = Add<SphereCollider>(_Root);
            l_Collider.radius = 8;
            l_Collider.center = Vector3.up * 5;
            Player l_Player = Add<Player>(_Root);
            l_Player.m_BallPosition = l_BallAnchor.transform;
            Add<PhysicBody>(_Root, ("m_Acceleration", 200f), ("m_CollisionActive", true), ("m_RotationActive", true));
            Add<MoveSystem>(_Root, ("m_RagdollPrefab", RagdollPrefab()));
            Add<DodgeDetector>(_Root, ("m_DetectionDistance", 60f));
            Add<AnimatorController>(_Root);

            GameObject l_Fx = Node("Fx", _Root);
            Image l_Gauge = Image("DashGauge", UINode("Gauge", l_Fx));
            Add<PlayerFxController>(_Root,
                ("m_DirectionArrow", Node("DirectionArrow", l_Fx).transform),
                ("m_DashJauge", l_Gauge),
                ("m_DashJaugeAnimator", Add<Animator>(l_Gauge.gameObject)),
                ("m_FxRunning", Child<ParticleSystem>("FxRunning", l_Fx)),
                ("m_FxSprinting", Child<ParticleSystem>("FxSprinting", l_Fx)),
                ("m_FxOverSpeed", Child<ParticleSystem>("FxOverSpeed", l_Fx)),
                ("m_FxBoosting", Child<ParticleSystem>("FxBoosting", l_Fx)),
                ("m_FxCollision", EffectPrefab("CollisionFx", 1f)));
            Add<StatsRecorder>(_Root);
            Add<ParticuleDisplayer>(_Root, ("m_Particule", Child<ParticleSystem>("FxIdle", l_Fx)));

            GameObject l_Label = Node("Label", _Root, Vector3.up * 25);
            Add<PlayerLabel>(l_Label);
            Add<LookAtCamera>(l_Label);
            Child<SpriteRenderer>("Flag", l_Label);
            Child<TMPro.TextMeshPro>("Name", l_Label);
        });
    }

    private static GameObject RagdollPrefab()
    {
        return Engine.Prefab("Ragdoll", _Root =>
        {
            SkinnedPuppet(_Root);
            GameObject l_Body = Node("Body", _Root);
            Add<Rigidbody>(l_Body);
            Add<SphereCollider>(l_Body).radius = 4;
            Add<RagDoll>(_Root);
        });
    }

    /// <summary>
    /// A PlayerSkinController with one PlayerSkin (animator and coloured mesh) per player skin.
    /// </summary>
    private static PlayerSkinController SkinnedPuppet(GameObject _Root)
    {
        PlayerSkin[] l_Skins = new PlayerSkin[s_PlayerSkinCount];
        for (int i = 0; i < l_Skins.Length; i++)
        {
            GameObject l_Skin = Node("Skin" + i, _Root);
            Add<Animator>(l_Skin);
            SkinnedMeshRenderer l_Mesh = Add<SkinnedMeshRenderer>(l_Skin);
            l_Mesh.materials = new[] { new Material() };
            l_Skins[i] = Add<PlayerSkin>(l_Skin, ("m_SkinColor", l_Mesh));
            l_Skins[i].m_SkinID = i;
        }
        return Add<PlayerSkinController>(_Root, ("m_PlayerSkins", l_Skins));
    }

    private static T Renderer<T>(string _Name, GameObject _Parent) where T : Renderer
    {
        T l_Renderer = Child<T>(_Name, _Parent);
        l_Renderer.sharedMaterial = new Material();
        return l_Renderer;
    }

    private static GameObject EffectPrefab(string _Name, float _Delay)
    {
        return Engine.Prefab(_Name, _Root =>
        {
            Add<ParticleSystem>(_Root);
            Add<SelfDestroy>(_Root).m_Delay = _Delay;
        });
    }

    private static GameObject ActionDelayPrefab()
    {
        return Engine.Prefab("ActionDelay", _Root =>
        {
            ActionDelay l_Delay = Add<ActionDelay>(_Root);
            Button("Skip", _Root, "SKIP").onClick.AddListener(l_Delay.SkipDelayer);
        });
    }
    #endregion

    #region CELEBRATIONS
    private static void BuildCelebrations()
    {
        GameObject l_Manager = Node("CelebrationManager");
        GameObject l_Stage = Node("CelebrationStage", l_Manager, new Vector3(0, 0, -60));
        GameObject l_ShopStage = Node("ShopStage", l_Manager, new Vector3(0, 0, -400));
        for (int i = 0; i < 5; i++)
            SkinnedPuppet(Node("Puppet" + i, l_Stage, new Vector3((i - 2) * 20, 0, i == 0 ? -20 : 0)));
        SkinnedPuppet(Node("ShopPuppet", l_ShopStage));
        Add<CelebrationManager>(l_Manager, ("m_CelebrationStage", l_Stage), ("m_ShopStage", l_ShopStage));
    }
    #endregion

    #region VIEWS
    private static void BuildViews(GameObject _Canvas)
    {
        GameObject l_Menu = UINode("MenuView", _Canvas);
        GameObject l_MenuPanel = UINode("MenuPanel", l_Menu);
        Add<MenuView>(l_Menu, ("m_Panel", l_MenuPanel), ("m_PlayButton", Button("Play", l_MenuPanel, "PLAY")), ("m_ShopButton", Button("Shop", l_MenuPanel, "SHOP")));

        GameObject l_Currency = UINode("CurrencyView", _Canvas);
        GameObject l_CurrencyPanel = UINode("CurrencyPanel", l_Currency);
        Add<Voodoo.LevelViews.CurrencyView>(l_Currency, ("m_Panel", l_CurrencyPanel), ("m_CurrencyText", Text("Currency", l_CurrencyPanel)));

        BuildProgressionView(_Canvas);
        BuildShopView(_Canvas);

        GameObject l_Success = UINode("SuccessView", _Canvas);
        GameObject l_SuccessPanel = UINode("SuccessPanel", l_Success);
        Text("SuccessTitle", l_SuccessPanel, "VICTORY");
        Add<Voodoo.LevelViews.SuccessView>(l_Success, ("m_Panel", l_SuccessPanel), ("m_BonusButton", Button("Bonus", l_SuccessPanel, "BONUS XP")), ("m_ContinueButton", Button("Continue", l_SuccessPanel, "CONTINUE")));

        GameObject l_Failure = UINode("FailureView", _Canvas);
        GameObject l_ExtraTime = UINode("ExtraTimePanel", l_Failure);
        Text("ExtraTimeTitle", l_ExtraTime, "EXTRA TIME?");
        Button l_Watch = Button("Watch", l_ExtraTime, "WATCH");
        RVButton l_RVButton = Add<RVButton>(l_Watch.gameObject);
        l_RVButton.m_Outline = Image("Outline", l_Watch.gameObject);
        GameObject l_FailurePanel = UINode("FailurePanel", l_Failure);
        Text("FailureTitle", l_FailurePanel, "DEFEAT");
        Add<FailureView>(l_Failure, ("m_ExtraTimePanel", l_ExtraTime), ("m_WatchButton", l_RVButton), ("m_SkipButton", Button("Skip", l_ExtraTime, "NO THANKS")),
            ("m_FailurePanel", l_FailurePanel), ("m_ContinueButton", Button("Continue", l_FailurePanel, "CONTINUE")));

        GameObject l_Reward = UINode("RewardView", _Canvas);
        GameObject l_RewardPanel = UINode("RewardPanel", l_Reward, false);
        Add<RewardView>(l_Reward, ("m_Panel", l_RewardPanel), ("m_MessageText", Text("RewardMessage", l_RewardPanel)), ("m_CloseButton", Button("Ok", l_RewardPanel, "OK")));
    }

    private static void BuildProgressionView(GameObject _Canvas)
    {
        GameObject l_View = UINode("ProgressionView", _Canvas);
        GameObject l_Hud = UINode("HUD", l_View);
        GameObject l_Break = UINode("BreakPanel", l_View);
        MatchSerieDot[] l_Dots = new MatchSerieDot[5];
        for (int i = 0; i < l_Dots.Length; i++)
        {
            GameObject l_Dot = UINode("SerieDot" + i, l_Break);
            l_Dots[i] = Add<MatchSerieDot>(l_Dot);
            l_Dots[i].m_Background = Add<Image>(l_Dot);
            l_Dots[i].m_CenterText = Text("DotNumber" + i, l_Dot);
            l_Dots[i].m_BackgroundSprite = new[] { new Sprite(), new Sprite() };
            l_Dots[i].m_TextColor = new[] { Color.white, Color.black };
            l_Dots[i].m_Cup = UINode("Cup", l_Dot);
            l_Dots[i].m_Validated = Image("Won", l_Dot);
            l_Dots[i].m_Canceled = Image("Lost", l_Dot);
        }
        Add<Voodoo.LevelViews.ProgressionView>(l_View,
            ("m_HUDPanel", l_Hud),
            ("m_ScoreTeamAText", Text("ScoreA", l_Hud)),
            ("m_ScoreTeamBText", Text("ScoreB", l_Hud)),
            ("m_TimeText", Text("Time", l_Hud)),
            ("m_OvertimeLabel", Text("Overtime", l_Hud, "GOLDEN GOAL").gameObject),
            ("m_StateText", Text("ModeState", l_Hud)),
            ("m_DebugText", Text("Opponent", l_Hud)),
            ("m_BreakPanel", l_Break),
            ("m_BreakStateText", Text("BreakState", l_Break)),
            ("m_SerieDots", l_Dots),
            ("m_BreakContinueButton", Button("Continue", l_Break, "CONTINUE")));
    }

    private static void BuildShopView(GameObject _Canvas)
    {
        GameObject l_View = UINode("ShopView", _Canvas);
        GameObject l_Panel = UINode("ShopPanel", l_View);
        ShopView.EShopCategory[] l_Categories = { ShopView.EShopCategory.COLOR, ShopView.EShopCategory.BALL, ShopView.EShopCategory.CELEBRATION, ShopView.EShopCategory.SKIN };
        ShopCategoryButton[] l_CategoryButtons = new ShopCategoryButton[l_Categories.Length];
        for (int i = 0; i < l_Categories.Length; i++)
        {
            Button l_Button = Button(l_Categories[i].ToString(), l_Panel);
            ShopCategoryButton l_Category = Add<ShopCategoryButton>(l_Button.gameObject);
            l_Category.m_Category = l_Categories[i];
            l_Category.m_Icon = Image("Icon", l_Button.gameObject);
            l_Category.m_NoveltyIcon = Text(l_Categories[i] + "New", l_Button.gameObject, "NEW").gameObject;
            l_Category.m_ActiveColor = Color.white;
            l_Category.m_InactiveColor = Color.grey;
            l_Category.m_ActiveSprite = new Sprite();
            l_Category.m_InactiveSprite = new Sprite();
            l_CategoryButtons[i] = l_Category;
        }
        ShopItemButton[] l_Items = new ShopItemButton[5];
        for (int i = 0; i < l_Items.Length; i++)
        {
            Button l_Button = Button("Item" + i, l_Panel);
            l_Items[i] = Add<ShopItemButton>(l_Button.gameObject);
            l_Items[i].m_SelectedItem = Text("Item" + i + "Selected", l_Button.gameObject, "EQUIPPED").gameObject;
            l_Items[i].m_LockedItem = Text("Item" + i + "Locked", l_Button.gameObject, "LOCKED").gameObject;
            l_Items[i].m_NoveltyIcon = Text("Item" + i + "New", l_Button.gameObject, "NEW").gameObject;
        }
        string[] l_Products = { "noads", "diamond1", "diamond2", "diamond3", "diamond4", "diamond5" };
        Add<ShopView>(l_View,
            ("m_Panel", l_Panel),
            ("m_CategoryButtons", l_CategoryButtons),
            ("m_ItemButtons", l_Items),
            ("m_CloseButton", Button("Close", l_Panel, "CLOSE")),
            ("m_ProductButtons", l_Products.Select(x => Button("Buy_" + x, l_Panel)).ToArray()),
            ("m_ProductIDs", l_Products.Select(x => "com.examplestudio.ballmayhem." + x).ToArray()));
    }
    #endregion
}
