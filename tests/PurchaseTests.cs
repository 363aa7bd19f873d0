/*
 * Checks buying in the shop on fresh prefs: a purchase with nothing paid prints a failure, shows
 * PURCHASE FAILED and keeps currency, while a completed test purchase adds 1050 and shows it in
 * both the reward message and the currency text.
 */
using Xunit;

public class PurchaseTests : Play
{
    [Fact]
    public void PurchaseIsRefusedUnpaidAndATestPurchaseAddsDiamonds()
    {
        Start();
        int l_Currency = UserInfo.Instance.Currency;

        string l_Screen = Do("click Shop", "click Buy_diamond1", "screen");

        Assert.Contains("[VoodooSauce] Purchase com.examplestudio.ballmayhem.diamond1 failed: unpaid", Output);
        Assert.Contains("text RewardMessage: PURCHASE FAILED", l_Screen);
        Assert.Equal(l_Currency, UserInfo.Instance.Currency);

        VoodooSauce.CompleteTestPurchase("com.examplestudio.ballmayhem.diamond2");

        Assert.Equal(l_Currency + 1050, UserInfo.Instance.Currency);
        l_Screen = Do("screen");
        Assert.Contains("text RewardMessage: +1050", l_Screen);
        Assert.Contains("text Currency: " + (l_Currency + 1050), l_Screen);
    }
}
