/*
 * Checks assorted features: end-of-match celebrations and the scorer's stats, the kickoff hand
 * hint and pitch colours, pinch scaling, and how Carac values and opponent difficulty follow the
 * score. ScoreTouchdown puts a player and the loose ball together just past the line his team
 * attacks, then waits. Picking the ball up there scores, so no drive has to be played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtrasTests : Play
{
    private static Player User => PlayerManager.Instance.GetPlayers()[0];

    /// <summary>
    /// Puts _Scorer and the loose ball just past the line he attacks; picking it up scores.
    /// </summary>
    private void ScoreTouchdown(Player _Scorer)
    {
        // Team A attacks toward positive z, so its scorer goes to z 502 and team B's to z -502.
        Vector3 l_Position = new Vector3(0, 0, _Scorer.Team == Team.A ? 502 : -502);
        _Scorer.transform.position = l_Position;
        Ball.Instance.Holder = null;
        // The ball is cleared of any holder and set 5 units above the scorer, where he picks it up
        // on the next update.
        Ball.Instance.transform.position = l_Position + Vector3.up * 5;
        Do("wait 0.1");
    }

    [Theory]
    [InlineData(Team.A, GamePhase.SUCCESS, "victory", 0f)]
    [InlineData(Team.B, GamePhase.FAILURE, "sad", 41.8f)]
    public void EndCelebrationsAndScorerStats(Team _Scorer, GamePhase _End, string _UserAnimation, float _Yards)
    {
        Start();
        Managers.GameManager.Instance.ChangeGameTime(2);
        Do("click Play");
        Player l_Scorer = _Scorer == Team.A ? User : PlayerManager.Instance.GetPlayersFrom(Team.B)[3];
        ScoreTouchdown(l_Scorer);
        // Skips the touchdown, waits out the 2 s clock, then skips again past any screen shown
        // before the end phase, such as the extra time offer after a defeat.
        Do("click Skip", "wait 3", "click Skip");

        Assert.Equal(_End, FSMManager.Instance.currentPhase);
        Assert.Equal(1, l_Scorer.m_StatsRecorder.m_Stats.m_TouchDown);
        Assert.Equal(_Yards, l_Scorer.m_StatsRecorder.m_Stats.m_Yards, 1);
        string[] l_Puppets = CelebrationManager.Instance.GetComponentsInChildren<PlayerSkinController>(true).Select(x => x.Animator.CurrentState).ToArray();
        Assert.Equal(_UserAnimation, l_Puppets[0]);
        // True when the user won: the four puppets after the user's must then be sad or Idle, and
        // after a FAILURE none of them may be.
        bool l_Lost = _End == GamePhase.SUCCESS;
        Assert.All(l_Puppets.Skip(1).Take(4), x => Assert.Equal(l_Lost, x == "sad" || x == "Idle"));
    }

    [Fact]
    public void KickoffShowsTheHandUntilTouchedAndColoursThePitch()
    {
        Start();
        Do("click Play");
        HandsLoop l_Hand = Object.FindObjectOfType<HandsLoop>();
        Animator l_Animator = l_Hand.GetComponentInChildren<Animator>();
        Assert.Equal("In", l_Animator.CurrentState);
        MeshRenderer[] l_Areas = PitchManager.Instance.GetComponentsInChildren<MeshRenderer>(true);
        Assert.Equal(PlayerManager.Instance.m_TeamAMaterial.m_TeamDarkColor, l_Areas.First(x => x.name == "TouchdownAreaA").material.color);
        Assert.Equal(PlayerManager.Instance.m_TeamBMaterial.m_TeamDarkColor, l_Areas.First(x => x.name == "TouchdownAreaB").material.color);

        // A touch alone does not hide the hand: it is still In after 1 s and only Out after 2.1 s.
        Do("touch 540 500", "wait 1");
        Assert.Equal("In", l_Animator.CurrentState);
        Do("wait 1.1");
        Assert.Equal("Out", l_Animator.CurrentState);
    }

    [Fact]
    public void PinchScalesUniformlyAndNeverBelowZero()
    {
        Demo.Input.Player_Pinch l_Pinch = new GameObject("Pinch").AddComponent<Demo.Input.Player_Pinch>();

        // OnPinchOut(0.5) takes the unit scale to 1.5 on every axis; OnPinchIn(2) would go
        // negative and must stop at zero.
        l_Pinch.OnPinchOut(0.5f);
        Assert.Equal(Vector3.one * 1.5f, l_Pinch.transform.localScale);
        l_Pinch.OnPinchIn(2f);
        Assert.Equal(Vector3.zero, l_Pinch.transform.localScale);
    }

    [Fact]
    public void DifficultyFollowsTheScore()
    {
        // With a range of 10 to 20, Value(0.75) gives 10 + 0.75 × 10 = 17.5 when the fifth
        // argument is true, and 20 - 0.75 × 10 = 12.5 when it is false.
        Assert.Equal(17.5f, new Carac(10, 20, 15, 1, true).Value(0.75f));
        Assert.Equal(12.5f, new Carac(10, 20, 15, 1, false).Value(0.75f));

        Start();
        TeamGenerator l_Generator = PlayerManager.Instance.GetComponent<TeamGenerator>();
        Do("click Play");
        ScoreTouchdown(User);
        Do("click Skip");
        // DefineTeam runs with false after each result, and DefineIAProgress is then probed with
        // several inputs.
        l_Generator.DefineTeam(false);
        // After the user's win, input 0 gives Harder and inputs 1 and 2 give Same.
        Assert.Equal(new[] { IAProgress.Harder, IAProgress.Same, IAProgress.Same }, new[] { 0, 1, 2 }.Select(l_Generator.DefineIAProgress));

        ScoreTouchdown(PlayerManager.Instance.GetPlayersFrom(Team.B)[3]);
        Do("click Skip");
        l_Generator.DefineTeam(false);
        // After the opponents' touchdown the mapping shifts: -1 gives Same, and 0 and 1 give
        // Easier.
        Assert.Equal(new[] { IAProgress.Same, IAProgress.Easier, IAProgress.Easier }, new[] { -1, 0, 1 }.Select(l_Generator.DefineIAProgress));
    }
}
