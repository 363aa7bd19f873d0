/*
 * Returns a zero direction, so the player is asked not to move.
 */
using UnityEngine;

public class StandBy : BehaviourState
{
    public StandBy()
    {
    }

    public override Vector2 DefineDirection()
    {
        return Vector2.zero;
    }
}
