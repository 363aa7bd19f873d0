using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Spawns the runners of both teams from one prefab, one at each spawner of TeamSpawnManager: the
/// first team A spawn is the user, every other one a computer player. At each match (and each
/// further match or period of a game mode) team B gets an opponent tier, and both teams their
/// colours and skins.
/// </summary>
public class PlayerManager : SingletonMB<PlayerManager>
{
    #region ATTRIBUTES

    #region SERIALIZED ATTRIBUTES
    /// <summary>
    /// Carries Player, MoveSystem, PhysicBody and the rest, but no Controller: the controller is
    /// added here, PlayerController for the user and IAController for the others.
    /// </summary>
    [SerializeField] private GameObject m_PlayerPrefab = default;
    [SerializeField] private TeamRandomizer m_TeamRandomizer = default;
    [SerializeField] private TeamGenerator m_TeamGenerator = default;
    [SerializeField] private BallHUD m_BallHUD = default;
    /// <summary>
    /// Behaviour tuning of the computer players; a tier replaces it for team B.
    /// </summary>
    [SerializeField] private BehaviourCaracsData m_BehaviourCaracs = default;
    /// <summary>
    /// The user's first matches are played against the easy tiers.
    /// </summary>
    [SerializeField] private int m_EasyMatchCount = 3;
    #endregion

    #region PUBLIC ATTRIBUTES
    [HideInInspector] public TeamColorData m_TeamAMaterial;
    [HideInInspector] public TeamColorData m_TeamBMaterial;
    [HideInInspector] public int m_TeamASkinIndex;
    [HideInInspector] public int m_TeamBSkinIndex;
    #endregion

    #region PRIVATE ATTRIBUTES
    private List<Player> m_Players = new List<Player>();
    private List<Player> m_TeamAPlayers = new List<Player>();
    private List<Player> m_TeamBPlayers = new List<Player>();
    private Dictionary<Player, CharacterData> m_Characters = new Dictionary<Player, CharacterData>();

    private FSMManager m_FsmManager;
    private InventoryManager m_InventoryManager;
    private UserInfo m_UserInfo;
    #endregion

    #endregion

    #region UNITY CALLBACKS
    private void Awake()
    {
        m_FsmManager = FSMManager.Instance;
        m_InventoryManager = InventoryManager.Instance;
        m_UserInfo = UserInfo.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    /// <summary>
    /// Spawns in Start, once every Awake has run: the spawners are gathered and the inventory loaded.
    /// </summary>
    private void Start()
    {
        PlayerData[] _PlayerDatas = Resources.LoadAll<PlayerData>("IA/PlayerDatas")
                                             .OrderBy(x => Random.value).ToArray();
        int _DataIndex = 0;

        Team[] _Teams = { Team.A, Team.B };
        for (int t = 0; t < _Teams.Length; t++)
        {
            Spawner[] _Spawns = TeamSpawnManager.Instance.Spawns(_Teams[t]);
            for (int i = 0; i < _Spawns.Length; i++)
            {
                bool _IsUser = (_Teams[t] == Team.A && i == 0);
                Player _Player = Spawn(_Spawns[i], _Teams[t], _IsUser ? PlayerType.Human : PlayerType.IA);

                if (_IsUser)
                {
                    _Player.m_Label.SetLabel(null, m_UserInfo.Name);
                    MainCamera.Instance.m_Player = _Player;
                    m_BallHUD.m_Player = _Player;
                }
                else if (_PlayerDatas.Length > 0)
                {
                    PlayerData _Data = _PlayerDatas[_DataIndex++ % _PlayerDatas.Length];
                    _Player.m_Label.SetLabel(_Data.m_Flag, _Data.m_Name);
                }
            }
        }

        // The behaviours read the ally and opponent lists, so they start once every player exists.
        for (int i = 0; i < m_Players.Count; i++)
        {
            IAController _IA = m_Players[i].GetComponent<IAController>();
            if (_IA != null)
            {
                _IA.Initialize(m_BehaviourCaracs, m_TeamRandomizer.DefineIABehaviour(m_Players[i].Team));
            }
        }

        Reset();
    }
    #endregion

    #region SPAWN
    private Player Spawn(Spawner _Spawner, Team _Team, PlayerType _PlayerType)
    {
        Transform _SpawnTransform = _Spawner.transform;
        GameObject _GameObject = Instantiate(m_PlayerPrefab, _SpawnTransform.position, _SpawnTransform.rotation);
        _GameObject.name = "Player " + _Team + " " + (_Team == Team.A ? m_TeamAPlayers.Count : m_TeamBPlayers.Count);

        Player _Player = _GameObject.GetComponent<Player>();
        _Player.Team = _Team;
        _Player.PlayerType = _PlayerType;
        _Player.m_SpawnPosition = _SpawnTransform;
        _Player.m_StatsRecorder = _GameObject.GetComponent<StatsRecorder>();
        _Player.m_StatsRecorder.m_Stats = new StatsInfo();

        // MoveSystem.Initialize subscribes to the Controller, so it must exist first.
        if (_PlayerType == PlayerType.Human)
            _GameObject.AddComponent<PlayerController>();
        else
            _GameObject.AddComponent<IAController>();

        CharacterData _Character = m_TeamRandomizer.DefineCharacterData(_Team, _PlayerType);
        m_Characters[_Player] = _Character;
        _Player.m_MoveSystem.Initialize(_PlayerType, _Character);

        m_Players.Add(_Player);
        (_Team == Team.A ? m_TeamAPlayers : m_TeamBPlayers).Add(_Player);
        return _Player;
    }
    #endregion

    #region MATCH
    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        switch (_GamePhase)
        {
            case GamePhase.GAME:
                SetTeamColors();
                SetOpponentTeam();
                break;

            // The next match or period of the game mode: the tier follows the score.
            case GamePhase.GAME_MODE_BREAK:
                SetOpponentTeam();
                break;
        }
    }

    private void SetTeamColors()
    {
        m_TeamAMaterial = m_InventoryManager.GetPlayerTeamColor();
        m_TeamBMaterial = m_InventoryManager.GetOpponentTeamColor();
        m_TeamASkinIndex = m_InventoryManager.GetPlayerSkin().m_SkinID;
        m_TeamBSkinIndex = m_InventoryManager.GetRandomTeamSkin().m_SkinID;

        for (int i = 0; i < m_Players.Count; i++)
        {
            bool _IsTeamA = m_Players[i].Team == Team.A;
            PlayerSkinController _Skin = m_Players[i].SkinController;
            _Skin.ActiveSkin(_IsTeamA ? m_TeamASkinIndex : m_TeamBSkinIndex);
            _Skin.Material = (_IsTeamA ? m_TeamAMaterial : m_TeamBMaterial).m_TeamMat;
        }
    }

    /// <summary>
    /// Team B's computer players take the tier's movement and behaviour tuning.
    /// </summary>
    private void SetOpponentTeam()
    {
        TeamData _Tier = m_TeamGenerator.DefineTeam(m_UserInfo.NbMatchPlayed < m_EasyMatchCount);

        for (int i = 0; i < m_TeamBPlayers.Count; i++)
        {
            Player _Player = m_TeamBPlayers[i];
            IAController _IA = _Player.GetComponent<IAController>();
            if (_IA == null)
                continue;

            _Player.m_MoveSystem.m_PhysicBody.Initialize(_Tier.m_MovementCaracs, m_Characters[_Player].m_BumpCaracs);
            _IA.Initialize(_Tier.m_BehaviourCaracs, m_TeamRandomizer.DefineIABehaviour(Team.B));
        }
    }
    #endregion

    #region PLAYERS
    public List<Player> GetPlayers()
    {
        return m_Players;
    }

    /// <summary>
    /// The same list on every call, so behaviours holding it see the whole team.
    /// </summary>
    public List<Player> GetPlayersFrom(Team _Team)
    {
        return _Team == Team.A ? m_TeamAPlayers : m_TeamBPlayers;
    }

    /// <summary>
    /// Every player back at its spawn, stopped, Idle, facing the end it attacks (team A +z, team B
    /// -z), with movement off until AllowPlayersMovement.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            Player _Player = m_Players[i];
            MoveSystem _MoveSystem = _Player.m_MoveSystem;
            PhysicBody _Body = _MoveSystem.m_PhysicBody;
            Vector3 _Facing = _Player.Team == Team.A ? Vector3.forward : Vector3.back;

            // A pending recovery from a knock-down would set Run again during the reset.
            _MoveSystem.CancelInvoke("Reset");

            _Player.Respawn();
            _Player.transform.rotation = Quaternion.LookRotation(_Facing);
            _Player.State = MoveState.Idle;

            _Body.DesiredSpeed = 0f;
            _Body.DesiredDirection = _Facing;
            _Body.BumpSpeed = 0f;
            _Body.BumpDirection = Vector3.zero;
            _Body.MovementActive = false;
        }
    }

    public void AllowPlayersMovement()
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].m_MoveSystem.m_PhysicBody.MovementActive = true;
        }
    }

    /// <summary>
    /// Knocks each player straight away from the target at _Strength.
    /// </summary>
    public void BumpPlayersAwayFromTarget(List<Player> _Players, Transform _Target, float _Strength)
    {
        for (int i = 0; i < _Players.Count; i++)
        {
            PhysicBody _Body = _Players[i].m_MoveSystem.m_PhysicBody;
            Vector3 _Away = (_Players[i].transform.position - _Target.position).Flat();

            _Body.Speed = 0f;
            _Body.BumpDirection = _Away.sqrMagnitude > 0f ? _Away.normalized : _Players[i].transform.forward * -1f;
            _Body.BumpSpeed = _Strength;
            _Players[i].State = MoveState.Bumped;
        }
    }
    #endregion
}
