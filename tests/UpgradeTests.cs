/*
 * Checks the tower upgrade panel: the tower list with lock, level and ready marks, and the detail
 * view's level rows with prices. It also covers buying with gold or diamonds, refusals that lead
 * to the shop, the stat info toggle, and the path the back button takes. Detail starts a save,
 * opens the upgrade panel from map select and clicks one tower row. Rows joins the text of every
 * active ButtonStatusText with "|", so one string gives each level row's status. Purchases are
 * also checked against tracking events and achievement counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameScene;

public class UpgradeTests
{
    static NewUpgradeData Row(int id) => Get<NewUpgradeData>("TowerRow" + id);
    static string Rows() => string.Join("|", MenuScene.Active().Where(o => o.name == "ButtonStatusText").Select(o => o.GetComponent<TMPro.TMP_Text>().text));

    static void Detail(string user, int id)
    {
        GameScene.Start(user);
        Run("MapSelectController UpgradeClickButton");
        Run("TowerRow" + id + " ButtonClick");
    }

    [Fact]
    public void ListShowsLocksLevelsReadyMarksAndJumpsTabs()
    {
        GameScene.Start("{\"GoldCount\":200,\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":1}]}");
        Run("MapSelectController UpgradeClickButton");
        Assert.True(Shown("UpgradePanel"));
        // Tower 18 at unlock level 1 shows "Level 2". Its next level costs 300, more than the 200
        // gold held, so there is no ready mark.
        Assert.Equal(("View", "Level 2", false), (Row(18).ButtonText.text, Row(18).InfoText.text, Row(18).ReadyObject.activeSelf));
        Assert.Equal(("View", "Heavy magnetic shells", true), (Row(1).ButtonText.text, Row(1).InfoText.text, Row(1).ReadyObject.activeSelf));
        Assert.Equal("Locked", Row(6).ButtonText.text);
        Run("newUpgrade TabButtonClick 2");
        // Tab 2 moves the snap scroll to page 8 and tab 2.
        Assert.Equal((8, 2), (Get<HorizontalScrollSnap>("SnapController").CurrentIndex, Get<HorizontalScrollSnap>("SnapController").CurrentTab));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DetailBuysNextLevelWithGold()
    {
        Detail("{\"GoldCount\":250,\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":0}]}", 18);
        Assert.Equal("Pulse Gun", Text("TowerNameText"));
        // At level 0 the first row is completed and the second costs 200. Buying with 250 leaves
        // 50 gold and level 1, and the third row is then priced at 300.
        Assert.Equal("Completed|200<sprite=4>|Locked|Locked|Locked", Rows());
        Run("LevelRow#2 ButtonBuyClick");
        Assert.Equal("Completed|Completed|300<sprite=4>|Locked|Locked", Rows());
        Assert.Equal((1, 50), (User.TowerUnlocked[0].UnlockLevel, User.GoldCount));
        // The gold text only shows 50 after a second has run.
        Run("wait 1");
        Assert.Equal("50", Text("GoldText"));
        Run("newUpgrade BackButtonClick");
        Assert.Equal("Level 2", Row(18).InfoText.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The ready mark, on map select and on the row, shows when the next price can be paid. For
    /// tower 18, 200 gold is enough and 199 is not. Tower 20 needs 10 diamonds, and gold does not
    /// stand in for them. Tower 0 is free once buyable, and an empty buy list marks nothing.
    /// </summary>
    [Theory]
    [InlineData("\"GoldCount\":200,\"TowerCanBuy\":[18],\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":0}]", 18, true)]
    [InlineData("\"GoldCount\":199,\"TowerCanBuy\":[18],\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":0}]", 18, false)]
    [InlineData("\"DiamondCount\":10,\"TowerCanBuy\":[20]", 20, true)]
    [InlineData("\"GoldCount\":50,\"DiamondCount\":9,\"TowerCanBuy\":[20]", 20, false)]
    [InlineData("\"TowerCanBuy\":[0]", 0, true)]
    [InlineData("\"TowerCanBuy\":[]", 0, false)]
    [InlineData("\"GoldCount\":9999998,\"TowerCanBuy\":[18],\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":3}]", 18, false)]
    public void ReadyMarkWhenNextPriceCanBePaid(string user, int id, bool ready)
    {
        GameScene.Start("{" + user + "}");
        Assert.Equal(ready, Shown("SignUprade"));
        Run("MapSelectController UpgradeClickButton");
        Assert.Equal(ready, Row(id).ReadyObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// A locked row shows its unlock hint in the warning and does not open the detail view.
    /// </summary>
    [Theory]
    [InlineData(0, "Unlock at campaign 2.")]
    [InlineData(6, "Unlock at mission 2.")]
    [InlineData(25, "Unlock at mission 5.")]
    [InlineData(18, "This tower is temporarily locked.")]
    public void LockedRowShowsItsHint(int id, string hint)
    {
        GameScene.Start("{\"TowerCanBuy\":[]}");
        Run("MapSelectController UpgradeClickButton");
        Run("TowerRow" + id + " ButtonClick");
        Assert.Equal(hint, Text("ContentWarningText"));
        Assert.False(Shown("ScrollViewDetail"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Prices by row: tower 20 starts at 10 diamonds and tower 0 is free. Tower 18's fourth and
    /// fifth levels cost 400 and 1000 gold. The last levels cost 1200 for tower 1, 960 for tower 2
    /// and 20 diamonds for tower 20. Tower 21 has only four rows.
    /// </summary>
    [Theory]
    [InlineData("", 20, "10<sprite=6>|Locked|Locked|Locked|Locked")]
    [InlineData("\"TowerCanBuy\":[0]", 0, "Free|Locked|Locked|Locked|Locked")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":2}]", 18, "Completed|Completed|Completed|400<sprite=4>|Locked")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":3}]", 18, "Completed|Completed|Completed|Completed|1000<sprite=4>")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":1,\"UnlockLevel\":3}]", 1, "Completed|Completed|Completed|Completed|1200<sprite=4>")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":2,\"UnlockLevel\":3}]", 2, "Completed|Completed|Completed|Completed|960<sprite=4>")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":20,\"UnlockLevel\":3}]", 20, "Completed|Completed|Completed|Completed|20<sprite=6>")]
    [InlineData("\"TowerUnlocked\":[{\"IDPrefab\":21,\"UnlockLevel\":3}]", 21, "Completed|Completed|Completed|Completed")]
    public void DetailRowsShowStatusAndPrice(string user, int id, string rows)
    {
        Detail("{" + user + "}", id);
        Assert.Equal(rows, Rows());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The info button shows Detail2 with the stat icon and three values, and a second click hides
    /// it.
    /// </summary>
    [Theory]
    [InlineData("", 18, 2, "<sprite=2>DPS 33.33 3.25 70")]
    [InlineData("\"TowerCanBuy\":[6]", 6, 1, "<sprite=3>Slow 20% 2.5 60")]
    [InlineData("", 3, 1, "<sprite=7>Boost  10% 2.5 110")]
    [InlineData("", 21, 2, "<sprite=2>DPS 45 3.25 120")]
    public void InfoTogglesStats(string user, int id, int row, string stats)
    {
        Detail("{" + user + "}", id);
        Run("LevelRow#" + row + " ButtonInfoClick");
        Assert.Equal(stats, string.Join(" ", new[] { "firstTextIcons", "infoTexts1", "infoTexts2", "infoTexts3" }.Select(n => Text(n))));
        Run("LevelRow#" + row + " ButtonInfoClick");
        Assert.False(Shown("Detail2"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("\"GoldCount\":100", 18, "LevelRow", 0, 0, 0)]
    [InlineData("\"DiamondCount\":10", 20, "LevelRow", 0, 0, 0)]
    [InlineData("\"DiamondCount\":25,\"TowerUnlocked\":[{\"IDPrefab\":20,\"UnlockLevel\":0}]", 20, "LevelRow#2", 1, 0, 5)]
    [InlineData("\"GoldCount\":30,\"DiamondCount\":25,\"TowerUnlocked\":[{\"IDPrefab\":20,\"UnlockLevel\":3}]", 20, "EndlessRow", 4, 30, 5)]
    public void BuyingPaysAndUnlocks(string user, int id, string row, int level, int gold, int gems)
    {
        // The count is taken first because the tracker instance keeps events across tests. Each
        // purchase must add exactly one event carrying the new level.
        var events = FbTracking.Instance().UnlockTowerEvents.Count;
        Detail("{" + user + "}", id);
        Run(row + " ButtonBuyClick");
        var unlocked = User.TowerUnlocked.Single(t => t.IDPrefab == id);
        // 100 gold buys tower 18's first level, and 10 diamonds buy tower 20's first. From 25
        // diamonds, row 2 and the endless row both cost 20 and leave 5, and gold is unchanged.
        Assert.Equal((level, gold, gems), (unlocked.UnlockLevel, User.GoldCount, User.DiamondCount));
        Assert.Equal(events + 1, FbTracking.Instance().UnlockTowerEvents.Count);
        Assert.Equal(level, FbTracking.Instance().UnlockTowerEvents.Last().level);
        Assert.Equal(1, AchievementManager.GetAchiInfo(AchiType.BuyTurretLevel).count);
        // The unlock achievement counts only purchases of the first level (level 0).
        Assert.Equal(level == 0 ? 1 : 0, AchievementManager.GetAchiInfo(AchiType.UnlockTurret).count);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Row 3 costs 300, so 120 gold is 180 short. Tower 20 needs 10 diamonds, so 3 is 7 short. Row
    /// 2 without row 1 is refused with no Buy button at all.
    /// </summary>
    [Theory]
    [InlineData("\"GoldCount\":120,\"TowerUnlocked\":[{\"IDPrefab\":18,\"UnlockLevel\":1}]", 18, 3, "Buy the missing 180<sprite=4> ?", false)]
    [InlineData("\"DiamondCount\":3", 20, 1, "Buy the missing 7<sprite=6> ?", true)]
    [InlineData("\"GoldCount\":120", 18, 2, "Unlock the previous Tower first", null)]
    public void RefusedPurchaseWarnsAndChangesNothing(string user, int id, int row, string warning, bool? gemsTab)
    {
        Detail("{" + user + "}", id);
        // The whole user record is compared as JSON, so any change at all fails the test.
        var before = JsonUtility.ToJson(User);
        Run("LevelRow#" + row + " ButtonBuyClick");
        Assert.Equal(warning, Text("ContentWarningText"));
        Assert.Equal(before, JsonUtility.ToJson(User));
        Assert.Equal(gemsTab != null, Shown("BuyButton"));
        if (gemsTab != null)
        {
            Run("BuyButton onClick");
            Assert.True(Shown("ShopPanel") && !Shown("UpgradePanel"));
            // A gold shortage opens the shop without the diamond tab, and a diamond shortage opens
            // it with that tab.
            Assert.Equal(gemsTab, Shown("ShopDiamondTab"));
        }
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Back leaves the detail for the list first, then returns to whichever screen opened the
    /// panel: map select, confirm or shop.
    /// </summary>
    [Theory]
    [InlineData("MapSelectController UpgradeClickButton", "PanelMapSelect")]
    [InlineData("LevelIcon1 OnClick;MapSelectController MapInfoClickButton 0;newConfirm Hide;newUpgrade Show", "ConfirmPanel")]
    [InlineData("GoldTabController GoldButtonClick;newShop Hide;newUpgrade Show", "ShopPanel")]
    public void BackGoesDetailThenListThenCaller(string open, string caller)
    {
        GameScene.Start();
        foreach (var command in open.Split(';')) Run(command);
        Run("TowerRow18 ButtonClick");
        Run("newUpgrade BackButtonClick");
        Assert.True(Shown("SnapController") && !Shown("ScrollViewDetail") && !Shown(caller));
        Run("newUpgrade BackButtonClick");
        Assert.True(Shown(caller) && !Shown("UpgradePanel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpenedFromShopBackFromDetailReturnsToShop()
    {
        GameScene.Start();
        Run("GoldTabController GoldButtonClick");
        Run("newShop Hide");
        Run("newUpgrade Show");
        // Setting the flag directly makes back from the detail return straight to the shop,
        // skipping the list.
        newUpgrade.instance.isGoFromShop = true;
        Run("TowerRow18 ButtonClick");
        Run("newUpgrade BackButtonClick");
        Assert.True(Shown("ShopPanel") && !Shown("UpgradePanel"));
        Assert.Empty(Engine.Exceptions);
    }
}
