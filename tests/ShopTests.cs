/*
 * Drives the shop through host clicks on fresh prefs and checks what the scene shows: a locked
 * ball skin is only previewed while an unlocked one is equipped and kept through a prefs reload
 * and restart, and a chosen team colour reaches the touchdown area and Team A's players.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Searches inactive skins too and reports whether the one with this ID is active; Single
    /// throws if no skin or several skins carry the ID.
    /// </summary>
    private static bool SkinShown(int _ID)
    {
        return Ball.Instance.GetComponentsInChildren<BallSkin>(true).Single(x => x.m_SkinID == _ID).gameObject.activeSelf;
    }

    [Fact]
    public void CategoryPreviewAndEquipKeptAfterRestart()
    {
        Start();
        // Progress 3 on skin 1 is expected to unlock it, so the first two items show no lock and
        // items 2 and 3 stay locked.
        InventoryManager.Instance.GetBallSkin(1).Progress = 3;

        Do("click Shop", "click BALL");
        ShopCategoryButton[] l_Categories = Object.FindObjectsOfType<ShopCategoryButton>();
        Assert.Equal(Color.white, l_Categories.Single(x => x.m_Category == ShopView.EShopCategory.BALL).Image.color);
        Assert.Equal(Color.grey, l_Categories.Single(x => x.m_Category == ShopView.EShopCategory.COLOR).Image.color);
        ShopItemButton[] l_Items = ShopView.Instance.GetComponentsInChildren<ShopItemButton>(true).OrderBy(x => x.name).ToArray();
        Assert.Equal(new[] { false, false, true, true }, l_Items.Take(4).Select(x => x.m_LockedItem.activeSelf));
        // Items are ordered by name, and the fifth must stay hidden in the ball category.
        Assert.False(l_Items[4].gameObject.activeSelf);

        Do("click Item2");
        Assert.True(SkinShown(2));
        Assert.False(SkinShown(0));
        // Clicking the locked Item2 shows its skin but leaves skin 0 equipped.
        Assert.Equal(0, InventoryManager.Instance.GetEquippedID(ShopView.EShopCategory.BALL));

        Do("click Item1", "click Close");
        Assert.True(SkinShown(1));
        Assert.Equal(GamePhase.MAIN_MENU, FSMManager.Instance.currentPhase);

        // Reloading prefs from the file before restarting proves the equip was written out, not
        // just held in memory.
        PlayerPrefs.Reload();
        Start();
        Assert.Equal(1, InventoryManager.Instance.GetEquippedID(ShopView.EShopCategory.BALL));
        Assert.True(SkinShown(1));
        Assert.False(SkinShown(0));
    }

    [Fact]
    public void TeamColourReachesPitchAndPlayers()
    {
        Start();
        TeamColorData l_Green = InventoryManager.Instance.GetTeamColor(3);
        l_Green.Progress = 2;

        Do("click Shop", "click Item3");
        MeshRenderer l_AreaA = PitchManager.Instance.GetComponentsInChildren<MeshRenderer>(true).First(x => x.name == "TouchdownAreaA");
        Assert.Equal(l_Green.m_TeamDarkColor, l_AreaA.material.color);

        Do("click Close", "click Play");
        // Team A players must take the green material colour, Team B players the manager's Team B
        // material colour.
        foreach (Player l_Player in PlayerManager.Instance.GetPlayers())
            Assert.Equal((l_Player.Team == Team.A ? l_Green : PlayerManager.Instance.m_TeamBMaterial).m_TeamMat.color,
                l_Player.SkinController.PlayerSkin.GetComponent<SkinnedMeshRenderer>().materials[0].color);
        // Checked again after Play, so the pitch colour must survive the match setup.
        Assert.Equal(l_Green.m_TeamDarkColor, l_AreaA.material.color);
    }
}
