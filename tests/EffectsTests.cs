/*
 * Checks camera and screen effects during a match. It covers the camera rig's framing in the menu,
 * shop, play and end phases, and the time scale around a touchdown. It also covers the camera
 * shake and haptic log on a bump, and ScreenShaker's shake and wave. Probe records the screen
 * transform once per frame, so tests can assert on in-between values that are already back at
 * their base when a wait ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsTests : Play
{
    private static Player User => PlayerManager.Instance.GetPlayers()[0];
    /// <summary>
    /// Rig is the MainCamera object and Lens the camera Unity tags as main; the tests check the
    /// rig's world position and the lens's local offset separately.
    /// </summary>
    private static Transform Rig => MainCamera.Instance.transform;
    private static Transform Lens => Camera.main.transform;

    /// <summary>
    /// Records a transform after the frame's scripts and coroutines, as the frame is drawn.
    /// </summary>
    private class Probe : MonoBehaviour
    {
        public Transform m_Target;
        public List<Vector3> m_Positions = new List<Vector3>();
        public List<Quaternion> m_Rotations = new List<Quaternion>();

        /// <summary>
        /// LateUpdate runs after every Update and every coroutine resumed after a yield return null
        /// in the frame, so each sample includes that frame's shake or wave offset.
        /// </summary>
        private void LateUpdate()
        {
            m_Positions.Add(m_Target.position);
            m_Rotations.Add(m_Target.rotation);
        }
    }

    [Fact]
    public void CameraFramesEachPhaseAndTimeFollowsTheMatch()
    {
        Start();
        Assert.Equal(Quaternion.Euler(0, 180, 0), Rig.localRotation);
        Assert.Equal(24.87f, Lens.localPosition.y, 2);

        Do("click Shop");
        Assert.Equal(new Vector3(0.9f, -1.4f, -411.5f), Rig.position);

        // The clock is cut to 2 s before Play, so the 3 s wait after skipping the touchdown
        // reaches the end of the match.
        Managers.GameManager.Instance.ChangeGameTime(2);
        Do("click Close", "click Play", "touch 540 500", "drag 840 500", "wait 0.8");
        Assert.True(User.transform.position.x > 60);
        // While running, the rig follows the user's ground position, within 20 units.
        Assert.True(Vector3.Distance(Rig.position, User.transform.position.Flat()) < 20);
        Assert.Equal(1f, Time.timeScale);

        User.transform.position = new Vector3(0, 0, 502);
        Ball.Instance.Holder = null;
        Ball.Instance.transform.position = new Vector3(0, 5, 502);
        Do("release", "wait 0.1");
        Assert.Equal(GamePhase.TOUCHDOWN, FSMManager.Instance.currentPhase);
        // Time is slowed to 0.07, compared to three decimals, while the touchdown plays; at
        // SUCCESS it stops at 0.
        Assert.Equal(0.07f, Time.timeScale, 3);

        Do("click Skip", "wait 3");
        Assert.Equal(GamePhase.SUCCESS, FSMManager.Instance.currentPhase);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, -60), Rig.position);
        Assert.Equal(new Vector3(-1, 4, -155.8f), Lens.localPosition);
    }

    [Fact]
    public void ABumpShakesTheCamera()
    {
        Start();
        Transform l_Shake = CameraShake.Instance.transform;
        Do("click Play", "touch 540 500", "drag 840 500", "wait 0.8");
        PlayerManager.Instance.GetPlayersFrom(Team.B)[3].transform.position = User.transform.position + User.transform.forward * 15;

        Do("wait 0.1");
        // A tackle at sprint speed must both move the shake transform and log a heavy haptic.
        Assert.NotEqual(Vector3.zero, l_Shake.localPosition);
        Assert.Contains("[Haptic] Heavy", Output);

        // 0.3 s later the shake has ended and the offset is back to exactly zero.
        Do("wait 0.3");
        Assert.Equal(Vector3.zero, l_Shake.localPosition);
    }

    [Fact]
    public void ScreenShakerShakesThenWaves()
    {
        Start();
        Transform l_Screen = ScreenShaker.Instance.transform;
        Vector3 l_Base = l_Screen.position;
        Quaternion l_BaseRotation = l_Screen.rotation;
        Probe l_Probe = new GameObject("Probe").AddComponent<Probe>();
        l_Probe.m_Target = l_Screen;

        ScreenShaker.Instance.Shake(10f, 0.2f);
        Do("wait 0.3");
        Assert.Contains(l_Probe.m_Positions, x => x != l_Base);
        // Every recorded frame stays within the 10 unit amplitude, plus a small tolerance for
        // float error.
        Assert.All(l_Probe.m_Positions, x => Assert.True(Vector3.Distance(x, l_Base) <= 10.01f));
        Assert.Equal(l_Base, l_Screen.position);

        // The false argument turns off fading, so the swing reaches both +10 and -10 degrees about
        // the x axis before the rotation returns to base.
        ScreenShaker.Instance.Wave(Vector3.right, 10f, 0.4f, false);
        Do("wait 0.5");
        Assert.Contains(l_Probe.m_Rotations, x => Mathf.Abs(Quaternion.Angle(x, l_BaseRotation * Quaternion.Euler(10, 0, 0))) < 0.1f);
        Assert.Contains(l_Probe.m_Rotations, x => Mathf.Abs(Quaternion.Angle(x, l_BaseRotation * Quaternion.Euler(-10, 0, 0))) < 0.1f);
        Assert.Equal(l_BaseRotation, l_Screen.rotation);

        // Fading out, the swings back come smaller than the first one.
        l_Probe.m_Rotations.Clear();
        // Without that argument the wave fades, which is why no frame may come within 1 degree of
        // -10.
        ScreenShaker.Instance.Wave(Vector3.right, 10f, 0.4f);
        Do("wait 0.5");
        Assert.All(l_Probe.m_Rotations, x => Assert.True(Quaternion.Angle(x, l_BaseRotation * Quaternion.Euler(-10, 0, 0)) > 1f));
    }
}
