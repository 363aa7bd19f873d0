/*
 * Checks item unlocking: match events move each item's progress by its own method, an item unlocks
 * and is marked new once progress reaches its unlocking value and keeps that in prefs, one-game
 * progress resets after a match, and opponent colours stay outside the user's colour family.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UnlockTests : Play
{
    private static Player User => PlayerManager.Instance.GetPlayers()[0];
    private static InventoryManager Inventory => InventoryManager.Instance;

    /// <summary>
    /// Puts the user and the loose ball just past the line he attacks; picking it up scores.
    /// </summary>
    private void ScoreTouchdown()
    {
        // The holder is cleared before the ball is moved so it lies loose over the user, 5 units
        // up, and the 0.1 s wait is enough for a pickup.
        User.transform.position = new Vector3(0, 0, 502);
        Ball.Instance.Holder = null;
        Ball.Instance.transform.position = new Vector3(0, 5, 502);
        Do("wait 0.1");
    }

    [Fact]
    public void WinGameTouchdownAndDayMoveProgress()
    {
        Start();
        BallSkinData l_Win = Inventory.GetBallSkin(1), l_Touchdown = Inventory.GetBallSkin(2), l_Day = Inventory.GetBallSkin(3);
        TeamColorData l_Game = Inventory.GetTeamColor(2);
        // Skin 3's day progress is already 1 after the first start on fresh prefs.
        Assert.Equal(1f, l_Day.Progress);
        // Kept below its unlock, as Unlocked being false shows, so the win must add the last step.
        l_Win.Progress = 2;
        Assert.False(l_Win.Unlocked);

        Managers.GameManager.Instance.ChangeGameTime(2);
        Do("click Play");
        ScoreTouchdown();
        Do("click Skip", "wait 3");

        Assert.Equal(GamePhase.SUCCESS, FSMManager.Instance.currentPhase);
        Assert.Equal(1f, l_Touchdown.Progress);
        Assert.Equal(1f, l_Game.Progress);
        Assert.True(l_Win.Unlocked);
        Assert.True(l_Win.Novelty);
        Assert.True(Inventory.ContainsNovelty);
    }

    [Fact]
    public void ItemProgressUnlocksOnceAndIsStored()
    {
        // The event is static, so the finally removes the handler for later tests.
        int l_Raised = 0;
        Action l_Count = () => l_Raised++;
        UnlockableData.OnItemNoveltyChanged += l_Count;
        try
        {
            BallSkinData l_Item = Item("test_item", 3);
            l_Item.Progress = 2;
            Assert.False(l_Item.Unlocked);
            Assert.False(l_Item.Novelty);
            // Reaching the unlocking value of 3 both unlocks the item and marks it new, raising
            // the event once.
            l_Item.Progress = 3;
            Assert.True(l_Item.Unlocked);
            Assert.True(l_Item.Novelty);
            Assert.Equal(1, l_Raised);
            l_Item.Novelty = false;

            // A new instance with the same key reads progress 3 and the cleared novelty back
            // through Load, so both are stored by key.
            BallSkinData l_Again = Item("test_item", 3);
            Assert.Equal(3f, l_Again.Progress);
            Assert.True(l_Again.Unlocked);
            Assert.False(l_Again.Novelty);

            // An unlocking value of 0 makes the item unlocked at load without marking it new.
            BallSkinData l_Free = Item("free_item", 0);
            Assert.True(l_Free.Unlocked);
            Assert.False(l_Free.Novelty);
            Assert.Equal(2, l_Raised);
        }
        finally
        {
            UnlockableData.OnItemNoveltyChanged -= l_Count;
        }
    }

    /// <summary>
    /// Builds a ball skin with the given key and unlocking value, then Load reads whatever prefs
    /// hold under that key.
    /// </summary>
    private static BallSkinData Item(string _Key, float _Value)
    {
        BallSkinData l_Item = ScriptableObject.CreateInstance<BallSkinData>();
        l_Item.m_Key = _Key;
        l_Item.m_UnlockingValue = _Value;
        l_Item.Load();
        return l_Item;
    }

    [Fact]
    public void TrackerMovesItemsByMethodAndResetsOneGameOnes()
    {
        Start();
        UnlockableData l_TackleLifetime = Inventory.GetTeamColor(1), l_TackleOneGame = Inventory.GetCelebration(3);
        UnlockableData l_Win = Inventory.GetBallSkin(1), l_Possession = Inventory.GetPlayerSkin(1), l_OvertimeTouchdown = Inventory.GetPlayerSkin(3);

        Do("click Play", "touch 540 500", "drag 840 500", "wait 0.8");
        // Team B's fourth player is put 15 units in front of the swiping user so the next 0.1 s
        // brings a tackle.
        PlayerManager.Instance.GetPlayersFrom(Team.B)[3].transform.position = User.transform.position + User.transform.forward * 15;
        Do("wait 0.1", "release");
        // One tackle moves both the lifetime and the one-game tackle items but not the win item.
        Assert.Equal(1f, l_TackleLifetime.Progress);
        Assert.Equal(1f, l_TackleOneGame.Progress);
        Assert.Equal(0f, l_Win.Progress);

        // Golden goal lets the touchdown end the match, reaching SUCCESS within 3.2 s.
        Managers.GameManager.Instance.ForceGoldenGoal();
        ScoreTouchdown();
        Do("wait 3.2");

        Assert.Equal(GamePhase.SUCCESS, FSMManager.Instance.currentPhase);
        Assert.True(l_OvertimeTouchdown.Unlocked);
        Assert.True(l_Possession.Progress > 0f);
        Assert.Equal(1f, l_Win.Progress);
        Assert.Equal(1f, l_TackleLifetime.Progress);
        // After the match the one-game tackle item is back to 0 while the lifetime one keeps its
        // 1.
        Assert.Equal(0f, l_TackleOneGame.Progress);
    }

    [Fact]
    public void OpponentColourIsNeverOfTheUserFamily()
    {
        Start();
        UnlockableData[] l_Colors = Inventory.GetCategoryData(ShopView.EShopCategory.COLOR);
        for (int i = 0; i < l_Colors.Length; i++)
        {
            Inventory.Equip(ShopView.EShopCategory.COLOR, i);
            string l_Family = Inventory.GetPlayerTeamColor().m_ColorFamily;
            // Of 40 draws, the distinct colours must exclude the user's family and equal the count
            // of colours outside it, so each allowed colour shows up.
            TeamColorData[] l_Seen = Enumerable.Range(0, 40).Select(x => Inventory.GetOpponentTeamColor()).Distinct().ToArray();
            Assert.DoesNotContain(l_Seen, x => x.m_ColorFamily == l_Family);
            Assert.Equal(l_Colors.Count(x => ((TeamColorData)x).m_ColorFamily != l_Family), l_Seen.Length);
        }
    }
}
