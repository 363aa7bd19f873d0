/*
 * Shows where the ball is relative to the player in m_Player. A loose ball in view gets a ground
 * marker under it, and a ball off screen gets a screen-space sign. Each frame the camera's
 * near-plane corners are projected onto the ground plane y = 0. The segment from the player to the
 * ball is then tested against the bottom, right and left edges of that ground footprint, and a
 * crossing point places the sign. The sign's colour follows the holder's team through
 * OnBallHolderChange; team colours come from inventory and PlayerManager, and the HUD is active
 * only during KICKOFF.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallHUD : MonoBehaviour
{
    [HideInInspector]
    public Player m_Player;
    [SerializeField]
    private Color m_NeutralColor;
    [SerializeField]
    private Color m_TeamAColor;
    [SerializeField]
    private Color m_TeamBColor;
    [SerializeField]
    private Transform m_GroundSignTransform;
    [SerializeField]
    private Image m_HUDSignVisual;

    private Vector2 m_ScreenSideOffset;
    private MeshRenderer m_GroundSignVisual;
    private Ball m_Ball;
    private FSMManager m_FsmManager;
    private Camera m_Camera;
    private Vector3[] m_CameraClipPoints;
    private Vector3[] m_FloorClipPoints;
    private float m_HudSize;
    private InventoryManager m_InventoryManager;
    private PlayerManager m_PlayerManager;
    [SerializeField]
    private float m_offsetBot;

    private void Awake()
    {
        m_GroundSignVisual = GetComponentInChildren<MeshRenderer>();
        m_Camera = Camera.main;
        m_PlayerManager = SingletonMB<PlayerManager>.Instance;
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        m_InventoryManager.OnTeamColorChanged += OnTeamColorChanged;
        m_Ball = SingletonMB<Ball>.Instance;
        m_Ball.OnBallHolderChange += OnBallHolderChange;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
        // Sign size scales with screen width: a screen 1080 pixels wide gives about 98 pixels.
        m_HudSize = Screen.width / 11f;
        m_HUDSignVisual.rectTransform.sizeDelta = Vector2.one * m_HudSize;
    }

    private void OnTeamColorChanged(TeamColorData _Newcolor)
    {
        // Only Team A's colour follows inventory changes; Team B's is set at each kickoff.
        SetColor(Team.A, _Newcolor.m_TeamDarkColor);
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        gameObject.SetActive(_Gamephase == GamePhase.KICKOFF);

        if (_Gamephase == GamePhase.KICKOFF)
        {
            SetColor(Team.B, m_PlayerManager.m_TeamBMaterial.m_TeamDarkColor);
        }
    }

    private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        // No holder means a loose ball, shown in the neutral colour; a holder of any other team
        // leaves the colour unchanged.
        if (!_Holder)
        {
            m_HUDSignVisual.color = m_NeutralColor;
            return;
        }

        if (_Holder.Team == Team.A)
        {
            m_HUDSignVisual.color = m_TeamAColor;
        }
        else if (_Holder.Team == Team.B)
        {
            m_HUDSignVisual.color = m_TeamBColor;
        }
    }

    private void Update()
    {
        var _GroundPosition = GroundPositionInSight(out var _IsGroundInHUD);

        // When the ball is off screen, only the screen sign shows, pulled inward from the crossing
        // point by the m_ScreenSideOffset that IsBallOutOfSight set earlier this frame.
        if (!_IsGroundInHUD)
        {
            m_GroundSignTransform.gameObject.SetActive(false);
            m_HUDSignVisual.gameObject.SetActive(true);
            var _Pos = m_Camera.WorldToScreenPoint(_GroundPosition);
            m_HUDSignVisual.transform.position = (Vector2)_Pos - m_ScreenSideOffset;
        }
        else
        {
            // In view, the ground marker is shown only for a loose ball; a held ball shows neither
            // marker.
            if (m_Ball.Holder == null)
            {
                m_GroundSignTransform.gameObject.SetActive(true);
                m_HUDSignVisual.gameObject.SetActive(false);
                m_GroundSignTransform.position = _GroundPosition;
            }
            else
            {
                m_GroundSignTransform.gameObject.SetActive(false);
                m_HUDSignVisual.gameObject.SetActive(false);
            }
        }
    }

    private Vector3 GroundPositionInSight(out bool _IsInSight)
    {
        var _CamPos = m_Camera.transform.position;
        var _Intersection = Vector3.zero;
        // Order matters: the ground points are projected from the camera points this line fills.
        UpdateCameraClipPoints(_CamPos, m_Camera.transform.rotation, ref m_CameraClipPoints);
        UpdateGroundClipPoints(_CamPos, ref m_FloorClipPoints);

        var _OutOfSight = IsBallOutOfSight(ref _Intersection);

        Vector3 _Position;
        if (_OutOfSight)
        {
            // For a bumped or ragdolled player, the ball counts as in sight even when the segment
            // crosses an edge, so no off-screen sign is shown.
            if (m_Player.State != MoveState.Ragdoll && m_Player.State != MoveState.Bumped)
            {
                _IsInSight = false;
                _Position = _Intersection;
            }
            else
            {
                _IsInSight = true;
                _Position = m_Ball.transform.position.Flat();
            }
        }
        else
        {
            _IsInSight = true;
            _Position = m_Ball.transform.position.Flat();
        }

        return _Position;
    }

    private bool IsBallOutOfSight(ref Vector3 _Intersection)
    {
        // Reset on each call, so only the offset of the edge found this time applies.
        m_ScreenSideOffset = Vector2.zero;

        // Edges are tested in the order bottom (0-1), right (0-2), left (1-3); the first crossing
        // wins, and the far edge 2-3 is not tested. A zero vector is read as no crossing.
        _Intersection = GetCameraGroundEdgeIntersection(m_FloorClipPoints[0], m_FloorClipPoints[1], Color.red);
        if (_Intersection != Vector3.zero)
        {
            // Update subtracts these offsets, so down pushes the sign up, right pushes it left and
            // left pushes it right, each by one HUD size.
            m_ScreenSideOffset += Vector2.down * m_HudSize;
            return true;
        }

        _Intersection = GetCameraGroundEdgeIntersection(m_FloorClipPoints[0], m_FloorClipPoints[2], Color.blue);
        if (_Intersection != Vector3.zero)
        {
            m_ScreenSideOffset += Vector2.right * m_HudSize;
            return true;
        }

        _Intersection = GetCameraGroundEdgeIntersection(m_FloorClipPoints[1], m_FloorClipPoints[3], Color.cyan);
        if (_Intersection != Vector3.zero)
        {
            m_ScreenSideOffset += Vector2.left * m_HudSize;
            return true;
        }

        return false;
    }

    private Vector3 GetCameraGroundEdgeIntersection(Vector3 _EdgePoint1, Vector3 _EdgePoint2, Color _SegmentColor)
    {
        var _Intersection = Vector3.zero;
        var _BallPosition = m_Ball.transform.position.Flat();
        var _PlayerPosition = m_Player.transform.position.Flat();

        // The segment runs on the ground from the flattened player position to the flattened ball
        // position.
        NordeRex.Geometry.AreLineSegmentsCrossing(_EdgePoint1, _EdgePoint2, _PlayerPosition, _BallPosition, out _Intersection);

        return _Intersection;
    }
    private void UpdateGroundClipPoints(Vector3 _CamPos, ref Vector3[] _IntoArray)
    {
        _IntoArray = new Vector3[4];
        for (int i = 0; i < m_CameraClipPoints.Length; i++)
        {
            var _Direction = (m_CameraClipPoints[i] - _CamPos).normalized;
            Vector3 _GroundPoint;
            // Casts a ray from the camera through each near-plane corner onto the plane through
            // the origin with an upward normal.
            NordeRex.Geometry.LinePlaneIntersection(out _GroundPoint, _CamPos, _Direction, Vector3.up, Vector3.zero);

            // When the forward cast gives the zero vector, the ray is cast in the opposite
            // direction instead.
            if (_GroundPoint == Vector3.zero)
            {
                NordeRex.Geometry.LinePlaneIntersection(out _GroundPoint, _CamPos, -_Direction, Vector3.up, Vector3.zero);
            }

            _IntoArray[i] = _GroundPoint;
        }
    }

    void UpdateCameraClipPoints(Vector3 _CamPosition, Quaternion _CamRotation, ref Vector3[] _IntoArray)
    {
        if (!m_Camera)
        {
            return;
        }

        _IntoArray = new Vector3[4];
        // Near-plane half extents: fov 60 and near 0.3 give half height 0.3 × tan 30° ≈ 0.173, and
        // aspect 16:9 then gives half width ≈ 0.308.
        var _HalfFieldOfView = m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        var _ClippingDistance = m_Camera.nearClipPlane;
        var _HalfHeight = _ClippingDistance * Mathf.Tan(_HalfFieldOfView);
        var _HalfWidth = _HalfHeight * m_Camera.aspect;
        // Corners in camera space are 0 bottom-right, 1 bottom-left, 2 top-right and 3 top-left;
        // m_offsetBot raises the bottom pair, which moves the bottom ground edge.
        _IntoArray[0] = _CamRotation * new Vector3(_HalfWidth, -_HalfHeight + m_offsetBot, _ClippingDistance) + _CamPosition;
        _IntoArray[1] = _CamRotation * new Vector3(-_HalfWidth, -_HalfHeight + m_offsetBot, _ClippingDistance) + _CamPosition;
        _IntoArray[2] = _CamRotation * new Vector3(_HalfWidth, _HalfHeight, _ClippingDistance) + _CamPosition;
        _IntoArray[3] = _CamRotation * new Vector3(-_HalfWidth, _HalfHeight, _ClippingDistance) + _CamPosition;
    }

    private void SetColor(Team _Team, Color _Color)
    {
        // Teams other than A and B are ignored.
        switch (_Team)
        {
            case Team.A:
                m_TeamAColor = _Color;
                break;
            case Team.B:
                m_TeamBColor = _Color;
                break;
        }
    }
}
