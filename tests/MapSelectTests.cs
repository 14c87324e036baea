using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class MapSelectTests
{
    /// <summary>The saved game by default: campaign stars, bonus stars, 700 gold, hard locked.</summary>
    static void Open(string maps = "4,2,1", string bonus = "3", string more = "", float seconds = 2f) =>
        Start("{" + more + "\"GoldCount\":700,\"ListMapDataUnlocked\":[" + Maps(maps) + "],\"ListMapBonusUnlocked\":[" + Maps(bonus) + "]}", seconds);

    static string Maps(string stars) =>
        string.Join(",", stars.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(n => "{\"StarPass\":" + n + "}"));

    static string Warning => Text("TitleWarningText") + ": " + Text("ContentWarningText");
    const string Notice = "Notice: You must pass all maps in hard mode first";

    [Fact]
    public void Job1_MapSelectOpensOnTheSavedGame()
    {
        Open(seconds: 0.5f);
        Assert.NotEqual("700", Text("GoldText"));
        Assert.False(Shown("PanelWhatsNew"));
        Engine.Run(1f);
        Assert.Equal("700 0 10/40", Text("GoldText") + " " + Text("DiamondText") + " " + Text("StarsText"));
        var icons = MapSelectController.instance.levelIcons;
        Assert.Equal(new[] { true, true, true, true, false }, icons.Take(5).Select(i => i.gameObject.activeSelf));
        Assert.Equal(new[] { 4, 2, 1 }, icons.Take(3).Select(i => i.Stars.Count(s => s.activeSelf)));
        Assert.True(icons[3].LockObject.activeSelf);
        Assert.True(Shown("BonusIcon1") && !Shown("BonusIcon2"));
        Assert.Equal(4, Get<LineRenderer>("MainLine").positionCount);
        Assert.Equal(1, Find("DragObject").transform.Cast<Transform>().Count(t => t.name == "BonusLine(Clone)"));
        Assert.Equal(2000, Find("DragObject").transform.localPosition.x);
        Assert.True(Shown("SignUprade") && !Shown("SignAchievement"));
        Assert.Equal("Version 1.0", Text("TextVersion"));
        Assert.True(Shown("CreepModel"));
        Run("MapSelectController BackGroundWhatsNewClick");
        Assert.False(Shown("PanelWhatsNew") || Shown("CreepModel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Job2_IconClickShowsNoticeLockOrMapInfo()
    {
        Open();
        Run("LevelIcon4 OnClick");
        Assert.Equal(Notice, Warning);
        Assert.False(Shown("MapInfo"));
        Run("LevelIcon2 OnClick");
        Assert.Equal("Frozen Ridge", Text("MapNameText"));
        Assert.Equal(Color.gray, Get<RawImage>("HardButton").color);
        Assert.False(Shown("ButtonGroup"));
        MapSelectController.instance.levelIcons[4].OnClick();
        Assert.Equal("Lock: This map is Locked.", Warning);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("LevelIcon2", "Frozen Ridge")]
    [InlineData("BonusIcon1", "Sunken Ruins")]
    public void Job3_PlayShowsConfirmWithTheMap(string icon, string map)
    {
        Open();
        Run(icon + " OnClick");
        Run("MapSelectController MapInfoClickButton 0");
        Assert.False(Shown("PanelMapSelect"));
        Assert.Equal(map + " Normal", Text("MapNameText") + " " + Text("ModeText"));
        Assert.True(Shown("SkipWavePanel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Job4_PlanetInfoTalliesStarsAndMaps()
    {
        Open();
        Run("planetController1 Click");
        Assert.False(Shown("ButtonGroup"));
        Assert.Equal("Hyperion system", Text("PlanetTitleText"));
        Assert.Equal("Stars Collected: 10/40<sprite=0>\nLocations Revealed: 4/10", Text("PlanetInfoText"));
        Run("planetController2 Click");
        Assert.True(!Shown("PlanetInfo") && Shown("ButtonGroup"));
        Assert.Equal(Notice, Warning);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Job5_BackgroundClickAndDragClosePanels()
    {
        Open();
        Run("LevelIcon2 OnClick");
        Run("MapDragController StartDrag");
        Assert.True(!Shown("MapInfo") && Shown("ButtonGroup"));
        Run("planetController1 Click");
        Run("MapSelectController BackGroundClick");
        Assert.True(!Shown("PlanetInfo") && Shown("ButtonGroup"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PressBegunOverUiIsNoBackgroundClick(bool touch)
    {
        Open();
        Run("LevelIcon2 OnClick");
        void Press(bool overUI)
        {
            if (!touch) Run(overUI ? "press ui" : "press map");
            else { Input.SetFrameInput(false, overUI, new Touch()); Engine.Frame(); }
        }
        Press(true);
        Run("MapDragController StartDrag");
        Assert.True(Shown("MapInfo"));
        Press(false);
        Run("MapDragController StartDrag");
        Assert.False(Shown("MapInfo"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("ShopClickButton", "ShopPanel")]
    [InlineData("UpgradeClickButton", "UpgradePanel")]
    [InlineData("AchievementsClickButton", "AchievementPanel")]
    [InlineData("SettingClickButton", "OptionScript")]
    [InlineData("RaidBossClickButton", "ConfirmPanel")]
    [InlineData("GiftClickButton", "GiftPanel")]
    public void Job6_MenuButtonOpensItsScreen(string button, string screen)
    {
        Open();
        Run("MapSelectController " + button);
        Assert.True(Shown(screen));
        Assert.Equal(screen == "GiftPanel", Shown("PanelMapSelect"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("EncyclopediaClickButton", "Encyclopedia: Coming Soon")]
    [InlineData("QuestClickButton", "Daily Quest: Coming Soon")]
    public void ComingSoonButtonsShowANotice(string button, string warning)
    {
        Open();
        Run("MapSelectController " + button);
        Assert.Equal(warning, Warning);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Job7_GoldTabOpensTheShopOnGold()
    {
        Open();
        Run("GoldTabController GoldButtonClick");
        Assert.False(Shown("PanelMapSelect"));
        Assert.True(newShop.instance.GoldTab.activeInHierarchy && !newShop.instance.DiamondTab.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("UpgradeClickButton", "UpgradePanel")]
    [InlineData("AchievementsClickButton", "AchievementPanel")]
    [InlineData("RaidBossClickButton", "ConfirmPanel,SkipWavePanel")]
    public void DiamondTabHidesTheCurrentMenuScene(string button, string hidden)
    {
        Open();
        Run("MapSelectController " + button);
        Run("GoldTabController DiamondButtonClick");
        Assert.All(hidden.Split(','), name => Assert.False(Shown(name)));
        Assert.True(newShop.instance.DiamondTab.activeInHierarchy && !newShop.instance.GoldTab.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NextMapStaysHiddenWhileTheLastReachedHasNoStar()
    {
        Open("4,2,0");
        Assert.False(Shown("LevelIcon4"));
        Assert.Equal(3, Get<LineRenderer>("MainLine").positionCount);
        Assert.DoesNotContain(MapSelectController.instance.levelIcons[2].EmptyStars, s => s.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("4", "", "", true)]
    [InlineData("3", "4", "", true)]
    [InlineData("3,3", "3", "", false)]
    [InlineData("4", "", "\"isUnlockEndless\":true,", false)]
    public void EndlessUnlocksAtFourStarsOnAnyMapWithOneAlert(string maps, string bonus, string more, bool alert)
    {
        Open(maps, bonus, more);
        Assert.Equal(alert, Shown("WarningPanel"));
        Assert.Equal(alert, Shown("Pointer"));
        Run("WarningController BackgroundClick");
        Run("MapSelectController RaidBossClickButton");
        bool unlocked = alert || more != "";
        Assert.Equal(unlocked ? "Endless" : "LOCKED", unlocked ? Text("MapNameText") : Text("TitleWarningText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedOnPauseSoWhatsNewAndEndlessAlertDoNotShowAgain()
    {
        Open();
        Engine.Pause(true);
        Restart();
        Assert.False(Shown("WarningPanel") || Shown("PanelWhatsNew"));
        Assert.Equal("10/40", Text("StarsText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(false, "LOCKED")]
    [InlineData(true, "Hard")]
    public void HardIsRefusedWhileLocked(bool unlocked, string shows)
    {
        Open(more: "\"isUnlockHard\":" + (unlocked ? "true," : "false,"));
        Run("LevelIcon1 OnClick");
        Assert.Equal(unlocked ? Color.white : Color.gray, Get<RawImage>("HardButton").color);
        Run("MapSelectController MapInfoClickButton 1");
        Assert.Equal(!unlocked, Shown("MapInfo"));
        Assert.Equal(unlocked, Shown("ConfirmPanel"));
        Assert.Equal(shows, unlocked ? Text("ModeText") : Text("TitleWarningText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("4", "Stars Collected: 40/40<sprite=0>\nLocations Revealed: 10/10", "Coming Soon: Coming Soon")]
    [InlineData("3", "Stars Collected: 39/40<sprite=0>\nLocations Revealed: 10/10", Notice)]
    public void PlanetTalliesSevenCampaignAndThreeBonusMaps(string lastBonus, string info, string warning)
    {
        Open("4,4,4,4,4,4,4", "4,4," + lastBonus);
        Run("planetController1 Click");
        Assert.Equal(info, Text("PlanetInfoText"));
        Run("planetController2 Click");
        Assert.Equal(warning, Warning);
        Assert.Empty(Engine.Exceptions);
    }
}
