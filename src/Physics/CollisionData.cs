using UnityEngine;

/// <summary>
/// One contact between two bodies, seen from ThisPlayer. Built by Physic.CreateCollisionData; each side
/// of a contact gets its own mirrored copy.
/// </summary>
public class CollisionData
{
    /// <summary>
    /// One side of the contact, as it was when the contact happened.
    /// </summary>
    public struct PlayerInfo
    {
        public MoveState    State;
        /// <summary>
        /// Moving toward the other player.
        /// </summary>
        public bool         IsPlayerAttacking;
        public bool         IsBallHolder;
        public Velocity     Velocity;
    }

    public PlayerInfo   ThisPlayer;
    public PlayerInfo   CollidedPlayer;
    public Vector3      CollisionPoint;
    /// <summary>
    /// The two bodies' per-step displacements added together.
    /// </summary>
    public Vector3      Velocity;
    /// <summary>
    /// Both players are on the same team.
    /// </summary>
    public bool         IsAllyCollision;
    /// <summary>
    /// The other player is the user's runner.
    /// </summary>
    public bool         IsHumanCollision;
}
