/*
 * Pushes nearby opponents away from a player. Activate plays a heavy haptic for a human player
 * with vibration turned on, collects the players within the radius, drops those on the player's
 * own team, bumps the rest and spawns the effect. The constructor calls Activate at once only for
 * two player cohorts; otherwise the caller must call it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShockWave
{
    private float           m_Radius        = 0.0f;
    private float           m_Strength      = 0.0f;
    private Player          m_Player        = null;

    public ShockWave(Player _Player, float _Radius = 60.0f, float _Strength = 70.0f)
    {
        this.m_Player = _Player;
        this.m_Radius = _Radius;
        this.m_Strength = _Strength;
        if (VoodooSauce.GetPlayerCohort() == "With_AB3_BallShockWave" || VoodooSauce.GetPlayerCohort() == "With_AB1_AB2_AB3")
        {
            this.Activate();
        }
    }

    public void             Activate()
    {
        if (SingletonMB<UserInfo>.Instance.IsVibration && this.m_Player.PlayerType == PlayerType.Human)
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
        }
        // The distance helper is given the squared radius, so a radius of 60 becomes 3600.
        float _RadiusSqr = Mathf.Pow(this.m_Radius, 2);
        List<Player> _Players = BehaviourMethods.GetPlayersWithinDistanceFromTarget(this.m_Player.transform, _RadiusSqr, this.m_Player.transform);
        _Players = BehaviourMethods.RemovePlayersFromTeam(this.m_Player.Team, _Players);

        SingletonMB<PlayerManager>.Instance.BumpPlayersAwayFromTarget(_Players, this.m_Player.transform, this.m_Strength);
        // For a human player this also starts the FXManager slow-motion ramp.
        SingletonMB<FXManager>.Instance.ShockWave(this.m_Player.transform, this.m_Radius, this.m_Player.PlayerType);
    }
}
