using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The computer players' steering as IAController sends it, read while the match is held in the
/// TACKLE phase with everyone stopped at their spawns (PlayerManager.Reset), so positions stay put.
/// </summary>
public class ComputerPlayerTests : Play
{
    private readonly Dictionary<Player, Vector2> m_Directions = new Dictionary<Player, Vector2>();

    [Fact]
    public void LooseBallIsChasedAndDefendersFallBackToTheirLine()
    {
        Hold();
        Vector3 l_Ball = Ball.Instance.transform.position = new Vector3(0, 5, -400);
        // The bumper goes for the opponent nearest the ball, not the one nearest itself.
        Player l_Bumper = Find("BumpNearestToBall");
        Player l_Target = Opponents(l_Bumper).Last();
        l_Target.transform.position = l_Ball.Flat() + new Vector3(150, 0, 0);
        Do("wait 0.4");

        AssertHeading(Find("StraightToBall"), l_Ball);
        AssertHeading(l_Bumper, l_Target.transform.position);

        // Team A's defender in front of the ball runs back toward its own line, level with the ball.
        Player l_Defender = PlayerManager.Instance.GetPlayersFrom(Team.A).First(x => Behaviour(x) == "DefendTouchDown");
        Assert.Equal(-1f, m_Directions[l_Defender].y);
        Assert.Equal((l_Ball - l_Defender.transform.position).ToVector2().normalized.x, m_Directions[l_Defender].x, 3);
    }

    [Fact]
    public void HolderRunsOrDodgesWhileTeammatesEscortOrOrbitIt()
    {
        Hold();
        Player l_Holder = Give("Behaviours/Attacker");
        Do("wait 0.4");
        Vector3 l_Ball = Ball.Instance.transform.position;

        Assert.Equal("StraightToTouchdown", Behaviour(l_Holder));
        Assert.Equal(Vector2.up, m_Directions[l_Holder]);
        // The escort aims 25 units ahead of the ball; the orbiter closes in on the ball from 30 units behind itself.
        AssertHeading(Find("DefendBallHolder"), l_Ball + l_Holder.transform.forward * 25);
        Player l_Orbiter = Find("OrbitBallHolder");
        AssertHeading(l_Orbiter, l_Ball, l_Orbiter.transform.position - l_Orbiter.transform.forward * 30);

        // A dodging holder flees the nearest opponent within reach.
        l_Holder = Give("Behaviours/Bruiser");
        Player l_Chaser = Opponents(l_Holder)[0];
        l_Chaser.transform.position = l_Holder.transform.position + new Vector3(30, 0, 40);
        Do("wait 0.4");
        Assert.Equal("DodgeNearestToSelf", Behaviour(l_Holder));
        AssertHeading(l_Holder, l_Holder.transform.position * 2 - l_Chaser.transform.position);
    }

    [Fact]
    public void DefenceRushesPastTheHolderAndKeepsToItsRush()
    {
        Hold();
        Player l_Holder = Give("Behaviours/Attacker");
        Player l_Rusher = Opponents(l_Holder)[0];
        Player l_Chaser = Opponents(l_Holder)[1];
        l_Rusher.GetComponent<IAController>().Initialize(Resources.Load<BehaviourCaracsData>("Caracs/Allies"), Resources.Load<BehaviourData>("Behaviours/Attacker"));
        l_Chaser.GetComponent<IAController>().Initialize(Resources.Load<BehaviourCaracsData>("Caracs/Allies"), Resources.Load<BehaviourData>("Behaviours/Bruiser"));

        // Far away, the rusher heads for the ball; at 150 units it rushes to a point past it.
        Do("wait 0.4");
        Vector3 l_Ball = Ball.Instance.transform.position;
        Assert.Equal("PredictRushBallHolder", Behaviour(l_Rusher));
        AssertHeading(l_Rusher, l_Ball);
        l_Rusher.transform.position = l_Ball.Flat() + new Vector3(0, 0, 150);
        Do("wait 0.1");
        AssertHeading(l_Rusher, l_Ball);

        // The holder cuts away: the chaser follows the ball, the rusher keeps to its rush.
        l_Holder.transform.position += new Vector3(-150, 0, 0);
        Do("wait 0.4");
        Assert.Equal("StraightToBall", Behaviour(l_Chaser));
        AssertHeading(l_Chaser, Ball.Instance.transform.position);
        AssertHeading(l_Rusher, l_Ball);
    }

    [Fact]
    public void MapFindsThePlayersAroundAPointNearestFirst()
    {
        Start();
        List<Player> l_A = PlayerManager.Instance.GetPlayersFrom(Team.A);
        List<Player> l_B = PlayerManager.Instance.GetPlayersFrom(Team.B);
        GameObject l_User = l_A[0].gameObject;
        Vector3 l_At = l_User.transform.position;
        List<GameObject> l_Found = new List<GameObject>();

        // Around the user's spawn: team B's first player 120 away, team A's next two 134 away.
        MapManager.Instance.FindEntities(l_User, l_At, 120 * 120, ref l_Found);
        Assert.Equal(new[] { l_B[0].gameObject }, l_Found);
        MapManager.Instance.FindEntities(l_User, l_At, 135 * 135, ref l_Found);
        Assert.Equal(new[] { l_B[0].gameObject, l_A[1].gameObject, l_A[2].gameObject }, l_Found);
        Assert.True(MapManager.Instance.IsEntityPresent(null, l_At, 1));
        Assert.False(MapManager.Instance.IsEntityPresent(l_User, l_At, 119 * 119));
        Assert.False(MapManager.Instance.IsEntityPresent(l_User, l_At, 120 * 120, 5));
        Assert.True(MapManager.Instance.IsEntityPresent(l_User, l_At, 120 * 120, 0));

        // A player that moves is found where it went.
        l_A[3].transform.position = l_At + new Vector3(0, 0, 10);
        Do("wait 0.05");
        MapManager.Instance.FindEntities(l_User, l_At, 11 * 11, ref l_Found);
        Assert.Equal(new[] { l_A[3].gameObject }, l_Found);
    }

    /// <summary>
    /// Starts a match, holds it in TACKLE with the players stopped at their spawns and records what
    /// each computer player's controller sends.
    /// </summary>
    private void Hold()
    {
        Start();
        Do("click Play");
        FSMManager.Instance.ChangePhase(GamePhase.TACKLE);
        PlayerManager.Instance.Reset();
        foreach (Player l_Player in PlayerManager.Instance.GetPlayers().Where(x => x.PlayerType == PlayerType.IA))
            l_Player.GetComponent<IAController>().OnDirectionReceived += _Direction => m_Directions[l_Player] = _Direction;
    }

    /// <summary>
    /// Hands the ball to team A's computer player that plays by _BehaviourData.
    /// </summary>
    private static Player Give(string _BehaviourData)
    {
        Player l_Holder = PlayerManager.Instance.GetPlayersFrom(Team.A)[2];
        l_Holder.GetComponent<IAController>().Initialize(Resources.Load<BehaviourCaracsData>("Caracs/Allies"), Resources.Load<BehaviourData>(_BehaviourData));
        Ball.Instance.Holder = l_Holder;
        l_Holder.State = MoveState.BallHolder;
        return l_Holder;
    }

    private static List<Player> Opponents(Player _Player)
    {
        return PlayerManager.Instance.GetPlayersFrom(_Player.Team == Team.A ? Team.B : Team.A);
    }

    private Player Find(string _Behaviour)
    {
        return PlayerManager.Instance.GetPlayers().First(x => Behaviour(x) == _Behaviour);
    }

    private string Behaviour(Player _Player)
    {
        string l_Line = Do("state").Split('\n').FirstOrDefault(x => x.Contains(_Player.name + ":") && x.Contains(" behaviour "));
        return l_Line?.Substring(l_Line.IndexOf(" behaviour ") + 11).Trim();
    }

    private void AssertHeading(Player _Player, Vector3 _Target, Vector3? _From = null)
    {
        Vector2 l_Expected = (_Target - (_From ?? _Player.transform.position)).ToVector2();
        float l_Angle = Vector2.Angle(l_Expected, m_Directions[_Player]);
        Assert.True(l_Angle < 2f, $"{_Player.name} ({Behaviour(_Player)}) heads {m_Directions[_Player]}, expected {l_Expected.normalized}");
    }
}
