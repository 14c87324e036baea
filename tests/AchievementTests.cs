/*
 * Drives the achievement screen end to end through the GameScene helpers: each test seeds saved
 * progress, triggers named actions with Run, then checks row texts, lit stars, diamond totals and
 * the saved PlayerPrefs values. Open is the shared setup for most tests. The claimed value acts as
 * a set of bits, one per tier: in the theory data, claiming from 0 gives 1, from 2 gives 3 and
 * from 3 gives 7. Every test ends by asserting that the engine recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class AchievementTests
{
    /// <summary>
    /// Start comes first and Restart last, so the values written between them are already stored
    /// when Restart runs; called with no tuples it restarts on empty progress.
    /// </summary>
    static void Open(params (AchiType t, int n, int c)[] saved)
    {
        Start();
        foreach (var (t, n, c) in saved)
        {
            PlayerPrefs.SetInt("Achi." + t + ".count", n);
            PlayerPrefs.SetInt("Achi." + t + ".claimed", c);
        }
        Restart();
    }

    static newAchievement Row(int k) => Find("AchievementRow", k).GetComponent<newAchievement>();
    /// <summary>
    /// Counts achieved stars that are active themselves; activeSelf ignores whether a parent is
    /// hidden.
    /// </summary>
    static int Lit(newAchievement row) => row.StarsAchieved.Count(s => s.activeSelf);

    [Fact]
    public void AchievementsListClaimTabAndBack()
    {
        Open((AchiType.OpenDailyGift, 7, 1), (AchiType.CollectGold, 300, 0), (AchiType.BuyTurretLevel, 50, 7));
        Assert.True(Shown("SignAchievement"));
        Run("MapSelectController AchievementsClickButton");
        Assert.False(Shown("PanelMapSelect"));
        var items = Find("ScrollViewPort").transform.Cast<Transform>().Select(t => MenuScene.NameOf(t.gameObject));
        // Seven items with dividers at positions 2 and 5 (counting from 0), so index 6 is the only
        // row after the second divider, which the tab check below relies on.
        Assert.Equal("AchievementRow AchievementRow TabDivider AchievementRow AchievementRow TabDivider AchievementRow", string.Join(" ", items));
        // Row 1 has count 7 with only bit 1 claimed, so its second tier is open and it offers
        // CLAIM; row 5 has claimed 7, all three tiers, so it reads COMPLETED.
        Assert.Equal(new[] { "CLAIM", "300/1000", "0/1", "0/4", "COMPLETED" }, Enumerable.Range(1, 5).Select(k => Row(k).ButtonText.text));
        Assert.Equal("Open the daily gift 7 times", Row(1).ContentText.text);
        Assert.Equal("Reward: 15<sprite=6>", Row(1).RewardText.text);
        Assert.Equal(1, Lit(Row(1)));
        Assert.Equal(3, Lit(Row(5)));
        Assert.False(Row(5).ClaimButton.GetComponent<Button>().interactable);

        // Claiming row 1 pays its 7-time tier, 15 diamonds; the row then shows the next cap, 30,
        // and a second lit star.
        Run("AchievementRow ButtonClick");
        Engine.Run(2);
        Assert.Equal(15, User.DiamondCount);
        Assert.Equal("15", Text("DiamondText"));
        Assert.Equal("7/30", Row(1).ButtonText.text);
        Assert.Equal("Open the daily gift 30 times", Row(1).ContentText.text);
        Assert.Equal(2, Lit(Row(1)));

        // Tab 2 (counting from 0) must snap to item 6 and swap the sprites: chosen on tab 2,
        // normal on tab 0.
        Run("newAchievementController TabButtonClick 2");
        var c = Get<newAchievementController>("newAchievementController");
        Assert.Equal(6, c.SnapController.CurrentIndex);
        Assert.Equal(c.normalButtonSprite, c.Tabs[0].sprite);
        Assert.Equal(c.ChosenButtonSprite, c.Tabs[2].sprite);

        Run("newAchievementController BackButton");
        Assert.True(Shown("PanelMapSelect"));
        Assert.False(Shown("AchievementPanel"));
        Assert.False(Shown("SignAchievement"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A three-rank row offers its lowest unclaimed reached tier; a click claims only that tier.</summary>
    [Theory]
    [InlineData(30, 0, "CLAIM", 1, 5, 1)]
    [InlineData(30, 2, "CLAIM", 1, 5, 3)]
    [InlineData(30, 3, "CLAIM", 30, 40, 7)]
    [InlineData(3, 1, "3/7", 7, 0, 1)]
    [InlineData(30, 7, "COMPLETED", 30, 0, 7)]
    public void RowOffersLowestUnclaimedTier(int count, int claimed, string button, int cap, int paid, int claimedAfter)
    {
        // Traced through the data, the tiers cap at 1, 7 and 30 and pay 5, 15 and 40. With count
        // 30 and claimed 2, tier 1 is still open, so it pays 5 and claimed becomes 3; with claimed
        // 3 the open tier is 30, paying 40 and giving 7; with count 3 and claimed 1 nothing new is
        // reached, so the click pays 0.
        Open((AchiType.OpenDailyGift, count, claimed));
        Run("MapSelectController AchievementsClickButton");
        Assert.Equal(button, Row(1).ButtonText.text);
        Assert.Equal("Open the daily gift " + cap + " times", Row(1).ContentText.text);
        Run("AchievementRow ButtonClick");
        Assert.Equal(paid, User.DiamondCount);
        Assert.Equal(claimedAfter, PlayerPrefs.GetInt("Achi.OpenDailyGift.claimed"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OneRankRowClaimsOnceWithMiddleStar()
    {
        Open((AchiType.TurretLevel4, 4, 0));
        Assert.True(Shown("SignAchievement"));
        Run("MapSelectController AchievementsClickButton");
        var row = Row(4);
        Assert.Equal("CLAIM", row.ButtonText.text);
        Assert.Equal(new[] { false, true, false }, row.Stars.Select(s => s.activeSelf));
        // The second click must not pay again: 20 diamonds in total, with the row left COMPLETED
        // and its button off.
        Run("AchievementRow#4 ButtonClick");
        Run("AchievementRow#4 ButtonClick");
        Assert.Equal(20, User.DiamondCount);
        Assert.Equal("COMPLETED", row.ButtonText.text);
        Assert.Equal(new[] { false, true, false }, row.StarsAchieved.Select(s => s.activeSelf));
        Assert.False(row.ClaimButton.GetComponent<Button>().interactable);
        Run("newAchievementController BackButton");
        Assert.False(Shown("SignAchievement"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The map select sign checks a three-rank type at its first unclaimed tier only.</summary>
    [Theory]
    [InlineData(AchiType.OpenDailyGift, 1, 0, true)]
    [InlineData(AchiType.OpenDailyGift, 30, 3, true)]
    [InlineData(AchiType.OpenDailyGift, 30, 5, true)]
    [InlineData(AchiType.OpenDailyGift, 6, 1, false)]
    [InlineData(AchiType.OpenDailyGift, 30, 7, false)]
    [InlineData(AchiType.TurretLevel4, 4, 1, false)]
    [InlineData(AchiType.TurretLevel4, 3, 0, false)]
    public void SignOnlyWhileSomethingCanBeClaimed(AchiType type, int count, int claimed, bool sign)
    {
        // Claimed 5 holds bits 1 and 3 but not 2 though 30 is reached, so the sign shows; count 6
        // with claimed 1 stays below 7, and the one-rank type shows nothing once claimed or while
        // below its cap (3 of 4).
        Open((type, count, claimed));
        Assert.Equal(sign, Shown("SignAchievement"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Gift, gold and tower purchases raise their counts; the level count keeps the highest level bought.</summary>
    [Fact]
    public void GiftAndTowerPurchasesMoveCounts()
    {
        // The saved user JSON gives 1000 gold; it must end at 800 after the gift and the three
        // level buys.
        Start("{\"GoldCount\":1000}");
        Run("dailyGiftController TakeGift");
        Engine.Run(5);
        Run("MapSelectController UpgradeClickButton");
        Run("TowerRow18 ButtonClick");
        Run("LevelRow ButtonBuyClick");
        Run("LevelRow#2 ButtonBuyClick");
        Run("newUpgrade BackToScrollTowers");
        Run("TowerRow1 ButtonClick");
        Run("LevelRow ButtonBuyClick");
        Assert.Equal(800, User.GoldCount);
        // One entry per AchiType value in declaration order, each read from its Achi.<type>.count
        // key, with 0 for a missing key.
        Assert.Equal(new[] { 1, 250, 2, 2, 3 }, Enum.GetValues<AchiType>().Select(t => PlayerPrefs.GetInt("Achi." + t + ".count")));
        Assert.Empty(Engine.Exceptions);
    }
}
