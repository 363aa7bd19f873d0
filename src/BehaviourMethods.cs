/*
 * Static steering and query helpers for player AI, working on the ground plane with positions
 * packed as (x, z) pairs. Proximity queries go through MapManager into two shared static lists,
 * and RemovePlayersFromTeam then narrows the result to opponents or allies. The direction helpers
 * return unit vectors towards or away from a target, which SeparationDirection and
 * AverageDirection blend into steering. The list returned by the map-based query is reused on
 * every call, so callers must copy it before querying again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BehaviourMethods
{
    /// <summary>
    /// Drops y and packs x and z into a Vector2, so (3, 7, -2) becomes (3, -2).
    /// </summary>
    public static Vector2 ToVector2(this Vector3 _Origin)
    {
        return new Vector2(_Origin.x, _Origin.z);
    }
    
    /// <summary>
    /// Sorts every player by SqrDistanceFrom and takes the first, so the input must hold at least
    /// one player or the indexing throws; ties keep input order because OrderBy is stable.
    /// </summary>
    public static Player GetNearestFromTarget(IEnumerable<Player> _Players,
                                              Transform _Target)
    {
        List<Player> l_SortedPlayers = _Players.OrderBy(x => x.SqrDistanceFrom(_Target)).ToList();
        return l_SortedPlayers[0];
    }

    public static Player GetNearestFromTarget(IEnumerable<Player> _Players,
                                              Vector3 _TargetPosition)
    {
        List<Player> l_SortedPlayers = _Players.OrderBy(x => x.SqrDistanceFrom(_TargetPosition)).ToList();
        return l_SortedPlayers[0];
    }
    
    /// <summary>
    /// Shared by every call to the map-based query, which clears and refills them, so a list
    /// returned earlier changes under whoever still holds it.
    /// </summary>
    static List<GameObject> s_SearchBuffer;
    static List<Player>     s_Players;

    /// <summary>
    /// Creates the buffers on first use and clears them on later calls, then asks MapManager for
    /// entities within _SqDistance of _Target, passing _ToIgnore along.
    /// </summary>
    public static List<Player> GetPlayersWithinDistanceFromTarget(Transform _Target, float _SqrDistance, Transform _ToIgnore)
    {
        if (s_SearchBuffer == null)
        {
            s_SearchBuffer = new List<GameObject>();
        }
        else
        {
            s_SearchBuffer.Clear();
        }

        if (s_Players == null)
        {
            s_Players = new List<Player>();
        }
        else
        {
            s_Players.Clear();
        }
        // A presence check runs first; when it fails the cleared shared list is returned, so the
        // result is empty rather than null.
        if (!MapManager.Instance.IsEntityPresent(_ToIgnore.gameObject,
                                         _Target.position,
                                         _SqrDistance,
                                         -1))
        {
            return s_Players;
        }
        MapManager.Instance.FindEntities(_ToIgnore.gameObject,
                                 _Target.position,
                                 _SqrDistance,
                                 ref s_SearchBuffer,
                                 -1);
        
        // Each found GameObject is mapped to its Player component, in buffer order.
        for (int i = 0; i < s_SearchBuffer.Count; i++)
        {
            s_Players.Add(s_SearchBuffer[i].GetComponent<Player>());
        }

        return s_Players;
    }
    
    /// <summary>
    /// The comparison is strict, so a player exactly at the squared distance is left out; the
    /// result is a new list and the input is untouched.
    /// </summary>
    public static List<Player> GetPlayersWithinDistanceFromTarget(List<Player> _OpponentPlayers,
                                                                   Transform _Target,
                                                                   float _SqrDistance)
    {
        return _OpponentPlayers.FindAll(x => x.SqrDistanceFrom(_Target) < _SqrDistance);
    }
    
    /// <summary>
    /// Passing the player's own team to RemovePlayersFromTeam keeps only players of the other team.
    /// </summary>
    public static List<Player> GetOpponentsWithinDistanceFromTarget(Player _Player,
                                                                    float _SqDetectionDistance)
    {
        List<Player> l_NearbyPlayers = GetPlayersWithinDistanceFromTarget(_Player.transform,
                                                                          _SqDetectionDistance,
                                                                          _Player.transform);

        return RemovePlayersFromTeam(_Player.Team, l_NearbyPlayers);
    }

    public static List<Player> GetAlliesWithinDistanceFromTarget(Player _Player,
                                                                 float _SqDetectionDistance)
    {
        List<Player> l_NearbyPlayers = GetPlayersWithinDistanceFromTarget(_Player.transform, _SqDetectionDistance, _Player.transform);
        
        // Passing the opposite team cancels the flip inside RemovePlayersFromTeam, so only players
        // of _Player's own team remain.
        Team l_Team = _Player.Team == Team.A ? Team.B : Team.A;
        return RemovePlayersFromTeam(l_Team, l_NearbyPlayers);
    }

    public static Vector3 GetNearestTouchdownPosition(Player _Player, Ball _Ball)
    {
        const float c_PastPitchZ = 25;
        // Team A aims 25 past +m_PitchSizeZ and team B 25 past the negative end; pitch 50 gives 75
        // or -75.
        float       l_TargetZ = _Player.Team == Team.A ? _Ball.m_PitchSizeZ + c_PastPitchZ : -_Ball.m_PitchSizeZ - c_PastPitchZ;

        // Keeps the player's x and sets y to 0, so the target lies straight down the pitch from
        // where the player stands.
        return new Vector3(_Player.transform.position.x, 0, l_TargetZ);
    }

    /// <summary>
    /// Unit direction from the player to the target, built from the Flat positions and returned as
    /// (x, z); a zero offset normalizes to zero.
    /// </summary>
    public static Vector2 PlayerMoveTowardsTarget(Player _Player, Transform _Target)
    {
        Vector3 l_Direction = ( _Target.transform.position.Flat() - _Player.transform.position.Flat()).normalized;
        return l_Direction.ToVector2();
    }

    public static Vector2 PlayerMoveTowardsTarget(Player _Player, Vector3 _Target)
    {
        Vector3 l_Direction = ( _Target.Flat() - _Player.transform.position.Flat()).normalized;
        return l_Direction.ToVector2();
    }

    /// <summary>
    /// Mirror of PlayerMoveTowardsTarget: the unit direction points from the target to the player.
    /// </summary>
    public static Vector2 PlayerAvoidTarget(Player _Player, Transform _Target)
    {
        Vector3 l_Direction = ( _Player.transform.position.Flat() - _Target.transform.position.Flat()).normalized;
        return l_Direction.ToVector2();
    }

    public static Vector2 PlayerAvoidTarget(Player _Player, Vector3 _Target)
    {
        Vector3 l_Direction = ( _Player.transform.position.Flat() - _Target.Flat()).normalized;
        return l_Direction.ToVector2();
    }

    /// <summary>
    /// Averages the unit avoidance directions from allies found within a squared distance of 200,
    /// about 14.1 units. Two allies pushing (1, 0) and (0, 1) give (0.5, 0.5); with no allies the
    /// result is zero.
    /// </summary>
    public static Vector2 SeparationDirection(Player _Player)
    {
        Vector2      l_SeparationDir = Vector2.zero;
        List<Player> l_Allies        = GetAlliesWithinDistanceFromTarget(_Player, 200);
        
        for (int i = l_Allies.Count - 1; i >= 0; i--)
        {
            l_SeparationDir += BehaviourMethods.PlayerAvoidTarget(_Player, l_Allies[i].transform);
        }
            
        if (l_Allies.Count > 0)
        {
            l_SeparationDir /= l_Allies.Count;
        }

        return l_SeparationDir;
    }
    
    /// <summary>
    /// Plain arithmetic mean with no renormalizing: (1, 0) and (0, 1) give (0.5, 0.5), whose length
    /// is about 0.71. With no arguments the division by zero gives NaN components.
    /// </summary>
    public static Vector2 AverageDirection(params Vector2[] _Directions)
    {
        Vector2 l_AverageDir = Vector2.zero;

        for (int i = _Directions.Length - 1; i >= 0; i--)
        {
            l_AverageDir += _Directions[i];
        }

        return l_AverageDir/_Directions.Length;
    }
    
    /// <summary>
    /// Despite taking a team, this keeps the players of the other one: with _Team = A only team B
    /// players are returned, in a new list.
    /// </summary>
    public static List<Player> RemovePlayersFromTeam(Team _Team, List<Player> _Players)
    {
        Team     l_Team   = _Team == Team.A ? Team.B : Team.A;
        return _Players.FindAll(x => x.Team == l_Team);
    }
    
    /// <summary>
    /// Keeps players strictly in front of _Target: the dot product of its forward with their unit
    /// direction, built from the Flat positions, must exceed zero. Players level with _Target or
    /// sharing its position are dropped.
    /// </summary>
    public static List<Player> FilterFrontOpponents(List<Player> _Players, Player _Target)
    {
        List<Player> l_Ret = new List<Player>();
        for(int i = 0; i < _Players.Count;i++)
        {
            Vector3 l_Direction = ( _Players[i].transform.position.Flat() - _Target.transform.position.Flat()).normalized;
            float l_Dot = Vector3.Dot(_Target.transform.forward, l_Direction);
            if (l_Dot > 0)
            {
                l_Ret.Add(_Players[i]);
            }
        }
        
        return l_Ret;
    }
}
