using System.Globalization;
using TMPro;
using UnityEngine;
using Xunit;

public class SettingsTests : MatchPlay
{
    [Fact]
    public void SettingsAreKeptAcrossARestart()
    {
        CultureInfo l_Culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR"); // the device's language at first entry
        StartShortMatch();
        CultureInfo.CurrentCulture = l_Culture;
        // The defaults, as a settings screen would show them before the user changes them.
        Assert.Equal("You", UserInfo.Instance.Name);
        Assert.True(UserInfo.Instance.IsVibration);
        Assert.Equal(0, UserInfo.Instance.Currency);
        UserInfo.Instance.Name = "Zed";
        UserInfo.Instance.IsVibration = false;
        int l_Currency = UserInfo.Instance.Currency + 450;
        VoodooSauce.CompleteTestPurchase("com.examplestudio.ballmayhem.diamond1");
        Score(Team.A);
        WaitFor(GamePhase.SUCCESS);

        PlayerPrefs.Reload();
        Start();

        Assert.Equal(1, UserInfo.Instance.NbMatchPlayed);
        Assert.Contains("text Currency: " + l_Currency, Do("screen"));
        Player l_User = PlayerManager.Instance.GetPlayersFrom(Team.A)[0];
        Assert.Equal("Zed", l_User.GetComponentInChildren<TextMeshPro>().text);
        Do("click Play");
        Ball.Instance.Holder = l_User; // no vibration when the user takes the ball
        Assert.DoesNotContain("[Haptic]", Output.Substring(Output.LastIndexOf("OnGameStarted")));
    }
}
