using System;
using System.Linq;
using Android;
using Dordevel;
using UnityEngine;
using Xunit;

/// <summary>Purchases, ads and offers: store, special offer, safe, double coins, timed offers, services.</summary>
public class OffersTests
{
    /// <summary>Every lesson passed, two cats opened, cats of level 0 on the field at the x positions given.</summary>
    private static void PrepareSave(GameRun game, int diamonds, int safe, params int[] catsX)
    {
        game.WriteSave(new
        {
            ResourcesData = new { Diamonds = diamonds, Money = 3000, SafeDiamonds = safe, Cats = catsX.Select(x => new { Id = 0, Position = new { x, y = -1, z = 0 } }) },
            ProgressData = new { PassedTutorialScenarios = new[] { 1, 2, 3, 4 }, OpenedCatsInRegion = new[] { new { OpenedCats = new[] { new { }, new { } } } } },
            StatisticData = new { IsIntoComicsShown = true },
        });
    }

    /// <summary>Moves a saved timer's end to that many seconds from now (the game's clock: local time since 1970).</summary>
    private static void SetTimerEnd(GameRun game, TypeTimer type, double secondsFromNow)
    {
        game.EditSave(save => save["TimersData"]["Timers"].AsArray().First(t => (int)t["type"] == (int)type)["endTime"]
            = (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds + secondsFromNow);
    }

    private static string[] Clickable(string show) => GameRun.Line(show, "click").Split(',');

    [Fact]
    public void TheStoreOpensFromTheMoneyPanelAndTheNoDiamondsPopupAndItsFreeRowPaysADiamondAndCountsDown()
    {
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 0, 0, -1, 1),
            "click StoreButton", "wait 1", "show", "click CloseButton", "wait 1", "click CatShopButton", "wait 1",
            "click BuyForDiamondsButton", "wait 1", "click YesButton", "wait 1", "show", "click StoreBuyButton", "wait 1", "show", "quit");
        Assert.Equal("StoreDiamondPopup", GameRun.Line(a[2], "popups"));
        Assert.Equal("Crystal shop | Free crystal | Watch a video | 1 | 免费", GameRun.Line(a[2], "StoreDiamondPopup"));
        Assert.Single(Clickable(a[2]), name => name.StartsWith("StoreBuy"));
        Assert.Equal("5", GameRun.Value(a[2], "screen", "StoreFreeLabel"));
        Assert.Equal("StoreDiamondPopup", GameRun.Line(a[11], "popups"));
        Assert.Equal("1", GameRun.Value(a[14], "money", "diamonds"));
        Assert.Equal("TakeDiamondGoodsPopup", GameRun.Line(a[14], "popups"));
        Assert.Equal("4", GameRun.Value(a[14], "screen", "StoreFreeLabel"));
    }

    [Fact]
    public void ThePaidBuyOfTheSpecialOfferEndsInTheUnavailableMessageWithNothingAdded()
    {
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 5, 0, -1, 1),
            "drag Cat0 Cat0#2", "wait 3", "click OfferBuyButton", "wait 1", "show", "quit");
        Assert.Equal("NoGoodsInformationPopup", GameRun.Line(a[4], "popups"));
        Assert.Contains("Not available right now", GameRun.Line(a[4], "NoGoodsInformationPopup"));
        Assert.Equal("5", GameRun.Value(a[4], "money", "diamonds"));
    }

    [Fact]
    public void TheSpecialOfferOpensAfterAMergeAndClosesIntoATabWhoseTimerCountsDownAndEndsIt()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 0, -1, 1);
            var a = game.Play("wait 1", "show", "drag Cat0 Cat0#2", "wait 3", "show", "click CloseButton", "wait 1", "show", "wait 5", "show", "quit");
            Assert.Equal("", GameRun.Line(a[1], "popups"));
            Assert.Equal("OfferPurchasePopup", GameRun.Line(a[4], "popups"));
            Assert.Contains("| 23:59:5", GameRun.Line(a[4], "OfferPurchasePopup"));
            Assert.Contains("OfferTab", Clickable(a[7]));
            Assert.StartsWith("23:59:5", GameRun.Value(a[7], "screen", "OfferTimerText"));
            Assert.True(string.CompareOrdinal(GameRun.Value(a[9], "screen", "OfferTimerText"), GameRun.Value(a[7], "screen", "OfferTimerText")) < 0);

            SetTimerEnd(game, TypeTimer.OfferPurchase1000DiamondTimer, 2);
            var b = game.Play("wait 3", "show", "quit");
            Assert.DoesNotContain("OfferTab", Clickable(b[1]));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void TheSafeShowsItsDiamondsAndPaysThemOutAfterAVideo()
    {
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 5, 3, -1, 1),
            "show", "click SafeButton", "wait 1", "show", "click SafeTakeButton", "wait 1", "show", "quit");
        Assert.Equal("3", GameRun.Value(a[0], "screen", "SafeDiamonds"));
        Assert.Equal("Crystal safe | 3 | 免费", GameRun.Line(a[3], "SafePopup"));
        Assert.Equal("8", GameRun.Value(a[6], "money", "diamonds"));
        Assert.Equal("0", GameRun.Value(a[6], "money", "safe"));
        Assert.Equal("0", GameRun.Value(a[6], "screen", "SafeDiamonds"));
    }

    [Fact]
    public void TheX2VideoDoublesTheIncomeFor15MinutesWithACountdown()
    {
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 5, 0, -1, 1),
            "click DoubleCoinsInfoTimer", "wait 1", "click WatchAdButton", "wait 1", "show", "wait 60", "show", "wait 840", "show", "quit");
        Assert.Equal("4", GameRun.Value(a[4], "money", "cps"));
        Assert.StartsWith("00:14:5", GameRun.Value(a[4], "screen", "X2TimeText"));
        Assert.StartsWith("00:13:5", GameRun.Value(a[6], "screen", "X2TimeText"));
        Assert.Equal("2", GameRun.Value(a[8], "money", "cps"));
        Assert.Null(GameRun.Value(a[8], "screen", "X2TimeText"));
    }

    [Fact]
    public void AnX2TimerThatEndedWhileTheGameWasClosedIsDroppedAtStart()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 0, -1, 1);
            game.Play("click DoubleCoinsInfoTimer", "wait 1", "click WatchAdButton", "wait 1", "quit");
            SetTimerEnd(game, TypeTimer.DoubleCoinsTimer, -5);
            var a = game.Play("show", "quit");
            Assert.Equal("2", GameRun.Value(a[0], "money", "cps"));
            Assert.Null(GameRun.Value(a[0], "screen", "X2TimeText"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void TheBonusCatBonusEvolveAndX2OffersAppearAfterTheirDelaysAndPay()
    {
        // An empty field: the capsules dropping every 10 s leave room for the bonus cat at 150 s.
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 5, 0),
            "wait 149", "show", "wait 2", "show", "click BonusCatAdsButton", "wait 1", "show",
            "wait 209", "show", "click EvolveDiamondsButton", "wait 2", "click CloseButton", "wait 37", "show", "click WatchAdButton", "wait 1", "show", "quit");
        Assert.Equal("", GameRun.Line(a[1], "popups"));
        Assert.Equal("BonusCatPopup", GameRun.Line(a[3], "popups"));
        Assert.Equal("0", GameRun.Value(a[6], "field", "cats"));
        Assert.Equal("BonusEvolvePopup", GameRun.Line(a[8], "popups"));
        Assert.Equal("DoubleCoinsForAdsPopup", GameRun.Line(a[13], "popups"));
        Assert.Equal("1", GameRun.Value(a[16], "field", "cats"));
        Assert.Equal("0", GameRun.Value(a[16], "money", "diamonds"));
        Assert.Equal("4", GameRun.Value(a[16], "money", "cps"));
    }

    [Fact]
    public void PauseResumeAndShareRunQuietlyAndTheBackKeyEndsTheProgram()
    {
        var a = GameRun.PlayPrepared(game => PrepareSave(game, 5, 0, -1, 1),
            "pause", "resume", "click ShareButton", "wait 1", "back", "show");
        Assert.Equal(new[] { "ok", "ok", "ok", "ok", "ok" }, a.Take(5));
        Assert.DoesNotContain(a, answer => answer.StartsWith("money:"));
    }

    /// <summary>The services keep their records in memory only, so this one runs inside the test.</summary>
    [Fact]
    public void AnalyticsRemindersAndSharesReachTheirServices()
    {
        Engine.Reset();
        Analitics.AdsShowBonusCat();
        Assert.Equal("SendEvent(ad_show, type=bonus_cat)", DordevelPlugin.Calls.Last());

        LocalNotification.CancelAllNotifications();
        var controllers = new GameObject("Controllers");
        controllers.AddComponent<NotifacationController>();
        controllers.AddComponent<ShareController>().Share("Space cats");
        Engine.SetPaused(true);
        Assert.Equal(new long[] { 900, 14400, 86400 }, LocalNotification.Scheduled.Select(n => n.Delay));
        // What MainGameController does on return; the return itself schedules nothing.
        LocalNotification.CancelAllNotifications();
        Engine.SetPaused(false);
        Assert.Empty(LocalNotification.Scheduled);

        Engine.Step();
        Assert.Equal("Space cats", Activity.Started.Last().Extras[Intent.EXTRA_TEXT]);
        Engine.Reset();
    }
}
