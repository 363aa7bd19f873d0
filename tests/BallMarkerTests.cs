/*
 * Checks in one run how the ball marker under ScreenShaker and the ground sign under BallHUD react
 * as the ball changes hands and moves. The marker's colour follows the holder's team, and it stays
 * inside the screen's width at a fixed height while the holder is far off. A loose ball that comes
 * into sight swaps the marker for the ground sign. Each step moves objects directly, then waits
 * briefly so the game's updates run before the asserts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallMarkerTests : Play
{
    [Fact]
    public void MarkerTakesTheHolderColourAndStaysOnScreenEdgeAndALooseBallInSightGetsTheGroundSign()
    {
        Start();
        Do("click Play", "wait 0.05");
        // Both lookups pass true so inactive children are searched too; the marker is found by its
        // object name.
        Image l_Marker = ScreenShaker.Instance.GetComponentsInChildren<Image>(true).First(x => x.name == "BallMarker");
        GameObject l_GroundSign = Object.FindObjectOfType<BallHUD>().GetComponentInChildren<MeshRenderer>(true).gameObject;
        Player l_User = PlayerManager.Instance.GetPlayers()[0];

        Ball.Instance.transform.position = l_User.transform.position + Vector3.up * 5;
        Do("wait 0.05");
        Assert.Equal(l_User, Ball.Instance.Holder);
        Assert.Equal(Color.blue, l_Marker.color);

        Player l_Opponent = PlayerManager.Instance.GetPlayersFrom(Team.B)[3];
        l_Opponent.transform.position = new Vector3(0, 0, -300);
        // The holder is cleared before the ball moves, so the opponent standing at that spot can
        // take it on the next update.
        Ball.Instance.Holder = null;
        Ball.Instance.transform.position = new Vector3(0, 5, -300);
        Do("wait 0.05");

        Assert.Equal(l_Opponent, Ball.Instance.Holder);
        Assert.Equal(PlayerManager.Instance.m_TeamBMaterial.m_TeamDarkColor, l_Marker.color);
        Assert.True(l_Marker.gameObject.activeSelf);
        Assert.False(l_GroundSign.activeSelf);
        Vector3 l_Position = l_Marker.transform.position;
        Assert.InRange(l_Position.x, 0f, Screen.width);
        Assert.InRange(l_Position.y, Screen.width / 11f - 2f, Screen.width / 11f + 2f);

        // Moving the opponent 305 units sideways leaves the ball loose, and a loose ball turns the
        // marker white.
        l_Opponent.transform.position = new Vector3(305, 0, -300);
        Do("wait 0.05");
        Assert.Null(Ball.Instance.Holder);
        Assert.Equal(Color.white, l_Marker.color);

        // A loose ball in sight: the ground sign instead of the edge marker.
        Ball.Instance.transform.position = l_User.transform.position + new Vector3(0, 5, 60);
        Do("wait 0.05");
        Assert.True(l_GroundSign.activeSelf);
        Assert.False(l_Marker.gameObject.activeSelf);
    }
}
