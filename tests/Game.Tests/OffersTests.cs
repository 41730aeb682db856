using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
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
        string cats = string.Join(",", catsX.Select(x => "{\"Id\":0,\"Position\":{\"x\":" + x + ",\"y\":-1,\"z\":0}}"));
        string data = "{\"ResourcesData\":{\"Diamonds\":" + diamonds + ",\"Money\":3000,\"SafeDiamonds\":" + safe + ",\"Cats\":[" + cats + "]},"
            + "\"ProgressData\":{\"PassedTutorialScenarios\":[1,2,3,4],\"OpenedCatsInRegion\":[{\"OpenedCats\":[{},{}]}]},"
            + "\"StatisticData\":{\"IsIntoComicsShown\":true}}";
        Directory.CreateDirectory(game.DataFolder);
        File.WriteAllText(Path.Combine(game.DataFolder, "prefs.json"), "{\"Ints\":{\"IsJson\":1},\"Strings\":{\"Data\":" + JsonSerializer.Serialize(data) + "}}");
    }

    /// <summary>Moves a saved timer's end to that many seconds from now (the game's clock: local time since 1970).</summary>
    private static void SetTimerEnd(GameRun game, TypeTimer type, double secondsFromNow)
    {
        string path = Path.Combine(game.DataFolder, "prefs.json");
        var prefs = JsonNode.Parse(File.ReadAllText(path));
        var save = JsonNode.Parse((string)prefs["Strings"]["Data"]);
        var timer = save["TimersData"]["Timers"].AsArray().First(t => (int)t["type"] == (int)type);
        timer["endTime"] = (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds + secondsFromNow;
        prefs["Strings"]["Data"] = save.ToJsonString();
        File.WriteAllText(path, prefs.ToJsonString());
    }

    private static string[] Clickable(string show) => GameRun.Line(show, "click").Split(',');

    [Fact]
    public void TheStoreOpensFromTheMoneyPanelAndTheNoDiamondsPopupAndItsFreeRowPaysADiamondAndCountsDown()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 0, 0, -1, 1);
            var a = game.Play("click StoreButton", "wait 1", "show", "click CloseButton", "wait 1", "click CatShopButton", "wait 1",
                "click BuyForDiamondsButton", "wait 1", "click YesButton", "wait 1", "show", "click StoreBuyButton", "wait 1", "show", "quit");
            Assert.Equal("StoreDiamondPopup", GameRun.Line(a[2], "popups"));
            Assert.Equal("Crystal shop | Free crystal | Watch a video | 1 | 免费", GameRun.Line(a[2], "StoreDiamondPopup"));
            Assert.Single(Clickable(a[2]), name => name.StartsWith("StoreBuy"));
            Assert.Equal("5", GameRun.Value(a[2], "screen", "StoreFreeLabel"));
            Assert.Equal("StoreDiamondPopup", GameRun.Line(a[11], "popups"));
            Assert.Equal("1", GameRun.Value(a[14], "money", "diamonds"));
            Assert.Equal("TakeDiamondGoodsPopup", GameRun.Line(a[14], "popups"));
            Assert.Equal("4", GameRun.Value(a[14], "screen", "StoreFreeLabel"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void ThePaidBuyOfTheSpecialOfferEndsInTheUnavailableMessageWithNothingAdded()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 0, -1, 1);
            var a = game.Play("drag Cat0 Cat0#2", "wait 3", "click OfferBuyButton", "wait 1", "show", "quit");
            Assert.Equal("NoGoodsInformationPopup", GameRun.Line(a[4], "popups"));
            Assert.Contains("Not available right now", GameRun.Line(a[4], "NoGoodsInformationPopup"));
            Assert.Equal("5", GameRun.Value(a[4], "money", "diamonds"));
            Assert.Equal("", game.Errors);
        }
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
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 3, -1, 1);
            var a = game.Play("show", "click SafeButton", "wait 1", "show", "click SafeTakeButton", "wait 1", "show", "quit");
            Assert.Equal("3", GameRun.Value(a[0], "screen", "SafeDiamonds"));
            Assert.Equal("Crystal safe | 3 | 免费", GameRun.Line(a[3], "SafePopup"));
            Assert.Equal("8", GameRun.Value(a[6], "money", "diamonds"));
            Assert.Equal("0", GameRun.Value(a[6], "money", "safe"));
            Assert.Equal("0", GameRun.Value(a[6], "screen", "SafeDiamonds"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void TheX2VideoDoublesTheIncomeFor15MinutesWithACountdown()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 0, -1, 1);
            var a = game.Play("click DoubleCoinsInfoTimer", "wait 1", "click WatchAdButton", "wait 1", "show", "wait 60", "show", "wait 840", "show", "quit");
            Assert.Equal("4", GameRun.Value(a[4], "money", "cps"));
            Assert.StartsWith("00:14:5", GameRun.Value(a[4], "screen", "X2TimeText"));
            Assert.StartsWith("00:13:5", GameRun.Value(a[6], "screen", "X2TimeText"));
            Assert.Equal("2", GameRun.Value(a[8], "money", "cps"));
            Assert.Null(GameRun.Value(a[8], "screen", "X2TimeText"));
            Assert.Equal("", game.Errors);
        }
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
        using (var game = new GameRun())
        {
            // An empty field: the capsules dropping every 10 s leave room for the bonus cat at 150 s.
            PrepareSave(game, 5, 0);
            var a = game.Play("wait 149", "show", "wait 2", "show", "click BonusCatAdsButton", "wait 1", "show",
                "wait 209", "show", "click EvolveDiamondsButton", "wait 2", "click CloseButton", "wait 37", "show", "click WatchAdButton", "wait 1", "show", "quit");
            Assert.Equal("", GameRun.Line(a[1], "popups"));
            Assert.Equal("BonusCatPopup", GameRun.Line(a[3], "popups"));
            Assert.Equal("0", GameRun.Value(a[6], "field", "cats"));
            Assert.Equal("BonusEvolvePopup", GameRun.Line(a[8], "popups"));
            Assert.Equal("DoubleCoinsForAdsPopup", GameRun.Line(a[13], "popups"));
            Assert.Equal("1", GameRun.Value(a[16], "field", "cats"));
            Assert.Equal("0", GameRun.Value(a[16], "money", "diamonds"));
            Assert.Equal("4", GameRun.Value(a[16], "money", "cps"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void PauseResumeAndShareRunQuietlyAndTheBackKeyEndsTheProgram()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 5, 0, -1, 1);
            var a = game.Play("pause", "resume", "click ShareButton", "wait 1", "back", "show");
            Assert.Equal(new[] { "ok", "ok", "ok", "ok", "ok" }, a.Take(5));
            Assert.DoesNotContain(a, answer => answer.StartsWith("money:"));
            Assert.Equal("", game.Errors);
        }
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
