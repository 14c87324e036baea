/*
 * Drives the menu scene through GameScene to check the daily gift, the gift video, the reset
 * confirmation and several warning-panel flows, each on a saved game the test writes first. Each
 * test wipes PlayerPrefs, sends host commands as a player would, and runs engine time where a
 * timer or a delayed payout has to elapse. It then checks gold, visible objects, texts and saved
 * data. Two theories change static switches on Advertisement and IAPService and put them back in
 * finally blocks, because those switches outlive a single test.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static GameScene;

public class DailyGiftWarningTests
{
    /// <summary>
    /// Builds a save whose TimeStartGift is now minus hoursAgo, written with DateTime's default
    /// string form. For hoursAgo 1 the four-hour countdown should read about 02:59:5x.
    /// </summary>
    static string SavedStart(double hoursAgo) => "{\"TimeStartGift\":\"" + DateTime.Now.AddHours(-hoursAgo) + "\"}";

    static void OpenGift()
    {
        // Six seconds of engine time follow the click so that everything the click starts has
        // finished before the test asserts.
        Run("dailyGiftController TakeGift");
        Engine.Run(6);
    }

    [Fact]
    public void GiftOpensChestPaysAndStartsCountdown()
    {
        Start();
        OpenGift();
        Assert.True(Shown("OpenChest"));
        Assert.Equal("250", Text("GoldText"));
        Assert.StartsWith("03:59:5", Text("GiftCountdown"));
        Assert.False(Shown("SignObject"));
        // The notification should fall about 240 minutes out, which is the same four hours the
        // countdown starts from.
        var due = NotificationManager.Instance().ScheduledAt.Value - DateTime.Now;
        Assert.InRange(due.TotalMinutes, 239, 240);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResetAfterConfirmDeletesSaveAndReloadsNewGame()
    {
        // A save with 900 gold and one three-star map, so a reset shows up as 0 gold and 0/40
        // stars.
        Start("{\"GoldCount\":900,\"ListMapDataUnlocked\":[{\"StarPass\":3}]}");
        Run("WarningController ConfirmResetGame");
        // The reset only happens after the warning's Confirm button is clicked. Two seconds then
        // let the menu reload on new-game data.
        Run("Confirm onClick");
        Engine.Run(2);
        Assert.False(PlayerPrefs.HasKey(DataController.PPKeyUserData));
        Assert.Equal("0/40", Text("StarsText"));
        Assert.Equal(0, User.GoldCount);
        Assert.False(Shown("WarningPanel"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// One hour ago the gift is still cooling down: no sign, a countdown near 02:59:5x, and opening
    /// pays 0. Five hours ago the four-hour wait is over: the sign shows, there is no countdown,
    /// and opening pays 250.
    /// </summary>
    [Theory]
    [InlineData(1, "02:59:5", 0)]
    [InlineData(5, null, 250)]
    public void SavedStartDecidesWhetherGiftCanBeOpened(double hoursAgo, string countdown, int gold)
    {
        Start(SavedStart(hoursAgo));
        Assert.Equal(countdown == null, Shown("SignObject"));
        if (countdown != null) Assert.StartsWith(countdown, Text("GiftCountdown"));
        else Assert.False(Shown("GiftCountdown"));
        OpenGift();
        Assert.Equal(gold, User.GoldCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SecondClickDoesNothingAndTimerResumesAfterRestart()
    {
        Start();
        OpenGift();
        // Keeps the first start time. The second click must neither pay again nor move it, and it
        // must survive the quit and restart.
        string saved = User.TimeStartGift;
        OpenGift();
        Assert.Equal(250, User.GoldCount);
        Engine.Quit();
        Restart();
        Assert.Equal(saved, User.TimeStartGift);
        Assert.StartsWith("03:59:", Text("GiftCountdown"));
        Assert.False(Shown("SignObject"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// A ready ad that finishes doubles 250 to 500 and closes the gift panel. A skipped or failed
    /// ad pays nothing more and leaves the panel open. With no ready ad the video button is hidden
    /// and the click pays nothing.
    /// </summary>
    [Theory]
    [InlineData(true, ShowResult.Finished, 500)]
    [InlineData(true, ShowResult.Skipped, 250)]
    [InlineData(true, ShowResult.Failed, 250)]
    [InlineData(false, ShowResult.Finished, 250)]
    public void VideoButtonNeedsReadyAdAndOnlyFinishedAdPays(bool ready, ShowResult result, int gold)
    {
        try
        {
            Advertisement.TestReady = ready;
            Advertisement.TestResult = result;
            Start();
            OpenGift();
            Assert.Equal(ready, Shown("VideoButton"));
            Run("dailyGiftController DoubleGoldButtonClick");
            Assert.Equal(gold, User.GoldCount);
            Assert.Equal(gold == 250, Shown("GiftPanel"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // Restores the defaults even when an assertion throws, so later tests see a ready ad
            // that finishes.
            Advertisement.TestReady = true;
            Advertisement.TestResult = ShowResult.Finished;
        }
    }

    [Fact]
    public void DoubleGoldPaysTwiceTheGiftOnEveryGiftAndVideo()
    {
        // With double gold each gift pays 500. The first opening plus the gift after Show reach
        // 1000, and the video adds another 500 for 1500.
        Start("{\"isDoubleGold\":true}");
        OpenGift();
        Run("dailyGiftController Show");
        Engine.Run(6);
        Assert.Equal(1000, User.GoldCount);
        Run("dailyGiftController DoubleGoldButtonClick");
        Assert.Equal(1500, User.GoldCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AdThanksPaysRewardOnFirstCloseOnly()
    {
        Start();
        Run("WarningController ShowThankForWatchAds 100");
        Assert.Equal("Video Reward", Text("TitleWarningText"));
        Assert.Equal("Thank you for watching Ads!. Here is 100<sprite=4> for you.", Text("ContentWarningText"));
        // Nothing is paid while the thank-you warning is open. The 100 arrives on the first close,
        // and the second close adds none.
        Assert.Equal(0, User.GoldCount);
        Run("WarningController BackgroundClick");
        Run("WarningController HideWarning");
        Assert.Equal(100, User.GoldCount);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The missing amount uses sprite 4 for gold and sprite 6 for diamonds. Buy closes both the
    /// warning and map select and opens the shop on the matching tab.
    /// </summary>
    [Theory]
    [InlineData("ShowWarningGold", "Buy the missing 120<sprite=4> ?", true)]
    [InlineData("ShowWarningDiamond", "Buy the missing 120<sprite=6> ?", false)]
    public void NotEnoughShowsMissingAndBuyOpensShopTab(string show, string content, bool goldTab)
    {
        Start();
        Run("WarningController " + show + " 120");
        Assert.Equal(content, Text("ContentWarningText"));
        Run("BuyButton onClick");
        Assert.False(Shown("WarningPanel"));
        Assert.False(Shown("PanelMapSelect"));
        Assert.True(Shown("ShopPanel"));
        Assert.Equal(goldTab, newShop.instance.GoldTab.activeSelf);
        Assert.Equal(!goldTab, newShop.instance.DiamondTab.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// If the store answers unpaid, the title stays and nothing unlocks. If it answers paid, hard
    /// and endless unlock and the map list grows from 1 entry to 7.
    /// </summary>
    [Theory]
    [InlineData(false, "Unlock Content")]
    [InlineData(true, "Successfully purchased")]
    public void UnlockContentOnlyWhenStorePaid(bool paid, string title)
    {
        try
        {
            IAPService.TestOnlyAnswerPaid = paid;
            Start();
            Run("WarningController ShowWarningUnlockContent");
            Run("BuyButton onClick");
            Assert.Equal(title, Text("TitleWarningText"));
            Assert.Equal(paid, User.isUnlockHard && User.isUnlockEndless);
            Assert.Equal(paid ? 7 : 1, User.ListMapDataUnlocked.Count);
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            IAPService.TestOnlyAnswerPaid = false;
        }
    }
}
