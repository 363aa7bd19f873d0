/*
 * Checks that starting on fresh prefs lands on the main menu with Play and Shop buttons, no
 * Continue button, and analytics and banner calls printed.
 */
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void PreloadLoadsGameOnTheMainMenu()
    {
        Start();

        Assert.Equal(GamePhase.MAIN_MENU, FSMManager.Instance.currentPhase);
        string l_Screen = Do("screen");
        Assert.Contains("button Play", l_Screen);
        Assert.Contains("button Shop", l_Screen);
        Assert.DoesNotContain("button Continue", l_Screen);
        Assert.Contains("[GameAnalytics] Initialize", Output);
        Assert.Contains("[VoodooSauce] ShowBanner", Output);
    }
}
