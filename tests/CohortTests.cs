/*
 * Checks gameplay options that the cohort name passed to Start switches on: a dash on release,
 * speed boosts after a dodge or a bump, a pass from a nearby ally, and a shock wave on tackling
 * the holder. Most tests first get the user sprinting right with a touch and drag. They then place
 * an opponent or ally relative to him and compare his speed with MaxSpeed or with a speed measured
 * earlier.
 */
using UnityEngine;
using Xunit;

public class CohortTests : Play
{
    /// <summary>
    /// Player 0 is taken as the user, and his speed is read from the physics body each time the
    /// property is used.
    /// </summary>
    private static Player User => PlayerManager.Instance.GetPlayers()[0];
    private static float UserSpeed => User.m_MoveSystem.m_PhysicBody.Speed;

    /// <summary>
    /// The user sprints to the right; _Opponent is put just ahead of him.
    /// </summary>
    private void SprintInto(Player _Opponent, bool _WithBall = false)
    {
        // The 0.8 s wait lets the user reach his sprint before the opponent is put 15 units ahead
        // along his facing, so they collide on the next update.
        Do("click Play", "touch 540 500", "drag 840 500", "wait 0.8");
        _Opponent.transform.position = User.transform.position + User.transform.forward * 15;
        if (_WithBall)
        {
            // Both the ball's Holder and the opponent's State are set by hand, so he counts as the
            // carrier when the user hits him.
            Ball.Instance.Holder = _Opponent;
            _Opponent.State = MoveState.BallHolder;
        }
    }

    [Fact]
    public void DashOnRelease()
    {
        Start("With_AB14_DashOnRelease");
        Do("click Play", "touch 540 500", "drag 840 500", "wait 0.8");
        float l_Speed = UserSpeed;

        Do("release");

        // The dash must more than double the sprint speed; each failing message reports the speed
        // actually measured.
        Assert.True(UserSpeed > 2.5f * l_Speed, "speed " + UserSpeed);
        float l_DashSpeed = UserSpeed;
        Do("touch 540 500", "release"); // a second release while the dash runs
        Assert.True(UserSpeed < 1.5f * l_DashSpeed, "speed " + UserSpeed);
    }

    [Fact]
    public void DodgeBoost()
    {
        Start("With_AB1_DodgeBoost");
        Do("click Play", "wait 0.2");
        Ball.Instance.transform.position = User.transform.position + Vector3.up * 5;
        Player l_Opponent = PlayerManager.Instance.GetPlayersFrom(Team.B)[3];
        l_Opponent.transform.position = User.transform.position + Vector3.forward * 40;
        Do("wait 0.1");
        Assert.Equal(MoveState.BallHolder, User.State);

        // Sending the opponent far off takes the user out of danger while holding the ball, and
        // that must push his speed above MaxSpeed.
        l_Opponent.transform.position = new Vector3(-250, 0, 400);
        Do("wait 0.1");

        Assert.True(UserSpeed > User.m_MoveSystem.m_PhysicBody.MaxSpeed, "speed " + UserSpeed);
    }

    [Fact]
    public void AllyPass()
    {
        Start("With_AB6_AllyPass");
        Do("click Play");
        Player l_Ally = PlayerManager.Instance.GetPlayersFrom(Team.A)[1];
        l_Ally.transform.position = User.transform.position + Vector3.forward * 6;
        Ball.Instance.Holder = l_Ally;
        l_Ally.State = MoveState.BallHolder;
        Do("wait 0.05");

        Assert.Equal(User, Ball.Instance.Holder);
    }

    [Fact]
    public void BallShockWave()
    {
        Start("With_AB3_BallShockWave");
        Player l_Holder = PlayerManager.Instance.GetPlayersFrom(Team.B)[3];
        Player l_Near = PlayerManager.Instance.GetPlayersFrom(Team.B)[4];
        SprintInto(l_Holder, true);
        // A second team B player 30 units from the holder must be caught by the wave and end up
        // Bumped.
        l_Near.transform.position = l_Holder.transform.position + Vector3.forward * 30;
        Do("wait 0.1");

        Assert.Equal(User, Ball.Instance.Holder);
        Assert.Equal(MoveState.Bumped, l_Near.State);
        Assert.True(Time.timeScale < 1f);
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("With_AB16_ControlV4", false)]
    public void BumpBoost(string _Cohort, bool _Boosted)
    {
        Start(_Cohort);
        SprintInto(PlayerManager.Instance.GetPlayersFrom(Team.B)[3]);
        Do("wait 0.1");

        Assert.Equal(_Boosted, UserSpeed > User.m_MoveSystem.m_PhysicBody.MaxSpeed);
    }
}
