/*
 * Checks tackles: a running user reaching a computer ball holder takes the ball and ragdolls it
 * until it recovers, head-on contacts resolve by which state is stronger, and collision data built
 * by Physic records attacking, ball holding, ally and human contact. Helpers find the one human
 * player and place a player in a state, position, facing and speed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TackleTests : MatchPlay
{
    [Fact]
    public void RunnerTakesTheBallAndTheBeatenHolderIsRagdolledThenRecovers()
    {
        Start();
        Do("click Play");
        Player l_User = User();
        Player l_Holder = PlayerManager.Instance.GetPlayersFrom(Team.B)[0];
        // Counted before the tackle so the end can check that the ragdoll's skin handlers were
        // removed.
        int l_SkinHandlers = InventoryManager.Instance.OnPlayerSkinChanged.GetInvocationList().Length;

        // The swipe puts the user in Run, the state that beats a holder.
        Do("touch 540 800", "drag 540 1100", "wait 0.3");
        Assert.Equal(MoveState.Run, l_User.State);

        // A computer player holding the ball, just ahead of the running user.
        float l_MinTurn = l_Holder.m_MoveSystem.m_PhysicBody.MinAngularSpeed;
        Ball.Instance.Holder = l_Holder;
        l_Holder.State = MoveState.BallHolder;
        // The holder is put 25 units along +z from the user so the short wait brings them into
        // contact.
        l_Holder.transform.position = l_User.transform.position + new Vector3(0, 0, 25);
        Do("wait 0.2");

        Assert.Same(l_User, Ball.Instance.Holder);
        Assert.Equal(MoveState.BallHolder, l_User.State);
        Assert.Equal(MoveState.Ragdoll, l_Holder.State);
        Assert.NotNull(Object.FindObjectOfType<RagDoll>());

        // After 2.5 s the former holder must have left the ragdoll with movement turned back on.
        Do("release", "wait 2.5");
        Assert.NotEqual(MoveState.Ragdoll, l_Holder.State);
        Assert.True(l_Holder.m_MoveSystem.m_PhysicBody.MovementActive);
        Assert.Equal(l_MinTurn, l_Holder.m_MoveSystem.m_PhysicBody.MinAngularSpeed); // no longer the holder's
        Vector3 l_Recovered = l_Holder.transform.position;
        Do("wait 0.5");
        // Positions 0.5 s apart show the recovered player is really moving, not only flagged
        // active.
        Assert.NotEqual(l_Recovered, l_Holder.transform.position);

        // The next kickoff destroys the ragdoll, and its skins leave the inventory's events.
        Score(Team.A);
        WaitFor(GamePhase.KICKOFF);
        Assert.Equal(l_SkinHandlers, InventoryManager.Instance.OnPlayerSkinChanged.GetInvocationList().Length);
    }

    /// <summary>
    /// Head-on contacts between the user and a computer player (both moving), held in the TACKLE phase
    /// where nothing else steers them or sets their states: runner beats holder, sprinter beats
    /// runner, the weaker side is knocked down, equal runners are both bumped, equal sprinters floor
    /// the computer player.
    /// </summary>
    [Theory]
    [InlineData(MoveState.Run, MoveState.BallHolder, MoveState.BallHolder, MoveState.Ragdoll, "user")]
    [InlineData(MoveState.Sprint, MoveState.Run, MoveState.Sprint, MoveState.Ragdoll, "none")]
    [InlineData(MoveState.Run, MoveState.Sprint, MoveState.Bumped, MoveState.Bumped, "none")]
    [InlineData(MoveState.BallHolder, MoveState.Run, MoveState.Bumped, MoveState.Bumped, "none")]
    [InlineData(MoveState.Run, MoveState.Run, MoveState.Bumped, MoveState.Bumped, "none")]
    [InlineData(MoveState.Sprint, MoveState.Sprint, MoveState.Sprint, MoveState.Ragdoll, "none")]
    public void StrongerStateWinsTheTackle(MoveState _User, MoveState _Other, MoveState _UserAfter, MoveState _OtherAfter, string _HolderAfter)
    {
        Start();
        Do("click Play");
        FSMManager.Instance.ChangePhase(GamePhase.TACKLE);
        Player l_User = User();
        Player l_Other = PlayerManager.Instance.GetPlayersFrom(Team.B)[0];

        // Both at x 200, 6 units apart on z and facing each other at speed 50, so the contact
        // comes within the 0.05 s wait.
        Place(l_User, _User, new Vector3(200, 0, 300), Vector3.forward);
        Place(l_Other, _Other, new Vector3(200, 0, 306), Vector3.back);
        Do("wait 0.05");

        Assert.Equal(_UserAfter, l_User.State);
        Assert.Equal(_OtherAfter, l_Other.State);
        // Maps the holder to user, none or other; only the Run against BallHolder row gives the
        // user the ball, and in the BallHolder against Run row the user's own ball is lost in the
        // bump.
        Assert.Equal(_HolderAfter, Ball.Instance.Holder == l_User ? "user" : Ball.Instance.Holder == null ? "none" : "other");
    }

    [Fact]
    public void CollisionDataTellsWhoAttacksAndWhetherAllyOrUser()
    {
        Start();
        Do("click Play");
        Player l_User = User();
        Player l_Ally = PlayerManager.Instance.GetPlayersFrom(Team.A)[1];
        Player l_Other = PlayerManager.Instance.GetPlayersFrom(Team.B)[0];
        Ball.Instance.Holder = l_Other;
        // The user runs at the computer player, which runs away from it.
        Place(l_User, MoveState.Run, new Vector3(0, 0, 0), Vector3.forward);
        Place(l_Other, MoveState.BallHolder, new Vector3(0, 0, 10), Vector3.forward);
        PhysicBody l_UserBody = l_User.m_MoveSystem.m_PhysicBody;
        PhysicBody l_OtherBody = l_Other.m_MoveSystem.m_PhysicBody;

        // From the user's side, the user attacks, the other does not, and only the collided player
        // holds the ball; neither ally nor human collision is set.
        CollisionData l_Data = Physic.CreateCollisionData(playerController: l_UserBody, collided: l_OtherBody, collisionPoint: Vector3.zero, velocity: Vector3.zero);
        Assert.True(l_Data.ThisPlayer.IsPlayerAttacking);
        Assert.False(l_Data.CollidedPlayer.IsPlayerAttacking);
        Assert.Equal(MoveState.BallHolder, l_Data.CollidedPlayer.State);
        Assert.True(l_Data.CollidedPlayer.IsBallHolder);
        Assert.False(l_Data.ThisPlayer.IsBallHolder);
        Assert.False(l_Data.IsAllyCollision);
        Assert.False(l_Data.IsHumanCollision);

        // With sides swapped the human is the collided body, which sets IsHumanCollision; the
        // player running away still does not attack.
        l_Data = Physic.CreateCollisionData(playerController: l_OtherBody, collided: l_UserBody, collisionPoint: Vector3.zero, velocity: Vector3.zero);
        Assert.True(l_Data.IsHumanCollision);
        Assert.False(l_Data.ThisPlayer.IsPlayerAttacking);

        // Standing still is not attacking, even facing the other.
        l_UserBody.Speed = 0;
        // Team A's second player is on the user's team, which sets IsAllyCollision.
        l_Data = Physic.CreateCollisionData(playerController: l_UserBody, collided: l_Ally.m_MoveSystem.m_PhysicBody, collisionPoint: Vector3.zero, velocity: Vector3.zero);
        Assert.True(l_Data.IsAllyCollision);
        Assert.False(l_Data.ThisPlayer.IsPlayerAttacking);
    }

    /// <summary>
    /// Single throws unless exactly one player is human, so each caller also checks there is one
    /// user.
    /// </summary>
    private static Player User()
    {
        return PlayerManager.Instance.GetPlayers().Single(x => x.PlayerType == PlayerType.Human);
    }

    /// <summary>
    /// Sets the ball holder only for BallHolder and leaves it otherwise, then the state, position
    /// and facing, and gives every placed player speed 50 so both count as moving.
    /// </summary>
    private static void Place(Player _Player, MoveState _State, Vector3 _Position, Vector3 _Facing)
    {
        if (_State == MoveState.BallHolder)
            Ball.Instance.Holder = _Player;
        _Player.State = _State;
        _Player.transform.position = _Position;
        _Player.transform.rotation = Quaternion.LookRotation(_Facing);
        _Player.m_MoveSystem.m_PhysicBody.Speed = 50;
    }
}
