/*
 * Turns mouse or touch drags into movement. The drag vector from the press point, once past a dead
 * zone, is normalized, rotated by the camera and emitted as a direction.
 */
using UnityEngine;

public class PlayerController : Controller
{
    private float m_SqrDeadZone;
    private const float c_DeadZoneScreenWidthPercent = 0.03f;
    private Camera m_Camera;
    private Vector2 m_StartPosition;

    private void Awake()
    {
        m_Camera = Camera.main;
        m_SqrDeadZone = DefineSqrDeadZone();
    }

    private float DefineSqrDeadZone()
    {
        // The dead zone is 3% of screen width, squared for comparison with sqrMagnitude: a screen
        // 1080 wide gives 32.4 pixels, about 1050 squared.
        var _DeadZone = c_DeadZoneScreenWidthPercent * Screen.width;
        return Mathf.Pow(_DeadZone, 2);
    }

    protected override void GetInputDirection()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_StartPosition = Input.mousePosition;
            OnInputDown.Invoke(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            m_StartPosition = Input.mousePosition;
            OnInputUp.Invoke(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            var _Direction = (Vector2)Input.mousePosition - m_StartPosition;
            if (_Direction.sqrMagnitude > m_SqrDeadZone)
            {
                _Direction = _Direction.normalized;
                // Screen x and y become world x and z before the camera's rotation is applied.
                var _DirectionInSpace = m_Camera.transform.rotation * new Vector3(_Direction.x, 0, _Direction.y);
                OnDirectionReceived.Invoke(BehaviourMethods.ToVector2(_DirectionInSpace));
            }
        }
    }
}
