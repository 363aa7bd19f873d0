/*
 * Encloses the pitch in thin box colliders. Awake sizes five child BoxColliders to a 622 by 100 by
 * 1300 volume centred on this object. Any Player that enters one of them is pushed back and put
 * into the bumped state. When enabled, the debug gizmo draws the same volume.
 */
using UnityEngine;

public class PitchLimit : MonoBehaviour
{
    private Vector3                      m_PitchLimits                          = Vector3.zero;
    private BoxCollider[]                m_Colliders                            = null;

    [SerializeField]
    private bool                         m_DisplayDebug                         = false;

    private void                Awake()
    {
        // Needs at least five BoxColliders on this object and its children, and their order
        // decides which collider becomes which wall.
        this.m_Colliders = this.GetComponentsInChildren<BoxCollider>();
        this.m_PitchLimits = new Vector3(622, 100, 1300);
        this.Initialize(this.m_PitchLimits.x, this.m_PitchLimits.y, this.m_PitchLimits.z);
    }

    public void                 Initialize(float _X, float _Y, float _Z)
    {
        // Colliders 0 and 1 are the side walls at x = ±X/2 (±311 with the default size), 2 and 3
        // the end walls at z = ±Z/2 (±650), and 4 the ceiling at y = Y/2 (50). Each is 1 unit
        // thick, and no collider is placed below.
        this.m_Colliders[0].center = Vector3.right * _X / 2;
        this.m_Colliders[0].size = new Vector3(1, _Y, _Z);

        this.m_Colliders[1].center = Vector3.left * _X / 2;
        this.m_Colliders[1].size = new Vector3(1, _Y, _Z);

        this.m_Colliders[2].center = Vector3.forward * _Z / 2;
        this.m_Colliders[2].size = new Vector3(_X, _Y, 1);

        this.m_Colliders[3].center = Vector3.back * _Z / 2;
        this.m_Colliders[3].size = new Vector3(_X, _Y, 1);

        this.m_Colliders[4].center = Vector3.up * _Y / 2;
        this.m_Colliders[4].size = new Vector3(_X, 1, _Z);
    }

    private void                OnDrawGizmos()
    {
        if (!this.m_DisplayDebug)
        {
            return;
        }

        Gizmos.color = Color.red;
        // Drawn at the world origin, not at this object's position.
        Gizmos.DrawWireCube(Vector3.zero, this.m_PitchLimits);
    }

    private void                OnTriggerEnter(Collider _Other)
    {
        Player _Player = _Other.gameObject.GetComponent<Player>();
        if (_Player)
        {
            Vector3 _NewPos = _Player.transform.position;
            // Moves the player 10 units toward x = 0 whichever wall was hit: x = 305 becomes 295,
            // x = -305 becomes -295, and x exactly 0 moves to +10.
            _NewPos.x += (_NewPos.x > 0) ? -10 : 10;
            _Player.transform.position = _NewPos;
            _Player.m_MoveSystem.m_PhysicBody.Speed = 30;
            // Sends the player back along the reverse of its current direction at a fixed bump
            // speed of 100.
            _Player.m_MoveSystem.m_PhysicBody.BumpDirection = -_Player.m_MoveSystem.m_PhysicBody.Direction;
            _Player.m_MoveSystem.m_PhysicBody.BumpSpeed = 100;
            _Player.State = MoveState.Bumped;
        }
    }
}
