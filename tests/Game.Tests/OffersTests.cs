/*
 * Drives the game's purchase, ad and offer flows through GameRun: each test writes a save, plays a
 * script of commands and checks what each "show" printed, found at the same index as that command
 * in the script. Single runs use PlayPrepared, while tests that check a restart keep one GameRun
 * and call Play again, so the next run starts from the save the last one left. SetTimerEnd edits
 * that save between runs, and Clickable turns the "click" line into the names of the controls that
 * can be pressed at that moment.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Purchases, ads and offers: store, special offer, safe, double coins, timed offers, services.</summary>
public class OffersTests
{
    /// <summary>
    /// Two level-0 cats; dragging one onto the other is the merge that opens the special offer in
    /// the tests below.
    /// </summary>
    private static readonly int[] TwoKittens = { 0, 0 };

    /// <summary>Moves a saved timer's end to that many seconds from now (the game's clock: local time since 1970).</summary>
    private static void SetTimerEnd(GameRun game, TypeTimer type, double secondsFromNow)
    {
        // Takes the first saved timer of that type, so the timer must already be in the save,
        // since First throws otherwise; a negative offset, as with -5 below, puts its end in the
        // past.
        game.EditSave(save => save["TimersData"]["Timers"].AsArray().First(t => (int)t["type"] == (int)type)["endTime"]
            = (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds + secondsFromNow);
    }

    /// <summary>
    /// An empty click line gives one empty name, not an empty array.
    /// </summary>
    private static string[] Clickable(string show) => GameRun.Line(show, "click").Split(',');

    [Fact]
    public void TheStoreOpensFromTheMoneyPanelAndTheNoDiamondsPopupAndItsFreeRowPaysADiamondAndCountsDown()
    {
        // The save holds no diamonds, so the cat shop's diamond buy opens a popup whose Yes leads
        // into the same crystal store, the second way in that a[11] checks.
        var a = GameRun.PlayPrepared(game => game.WriteSave(3000, 0, 2, TwoKittens),
            "click StoreButton", "wait 1", "show", "click CloseButton", "wait 1", "click CatShopButton", "wait 1",
            "click BuyForDiamondsButton", "wait 1", "click YesButton", "wait 1", "show", "click StoreBuyButton", "wait 1", "show", "quit");
        Assert.Equal("StoreDiamondPopup", GameRun.Line(a[2], "popups"));
        Assert.Equal("Crystal shop | Free crystal | Watch a video | 1 | 免费", GameRun.Line(a[2], "StoreDiamondPopup"));
        // Only the free row has a buy control here.
        Assert.Single(Clickable(a[2]), name => name.StartsWith("StoreBuy"));
        Assert.Equal("5", GameRun.Value(a[2], "screen", "StoreFreeLabel"));
        Assert.Equal("StoreDiamondPopup", GameRun.Line(a[11], "popups"));
        Assert.Equal("1", GameRun.Value(a[14], "money", "diamonds"));
        Assert.Equal("TakeDiamondGoodsPopup", GameRun.Line(a[14], "popups"));
        // The free label drops from 5 to 4 after the one free take that paid the diamond.
        Assert.Equal("4", GameRun.Value(a[14], "screen", "StoreFreeLabel"));
    }

    [Fact]
    public void ThePaidBuyOfTheSpecialOfferEndsInTheUnavailableMessageWithNothingAdded()
    {
        // The merge opens the offer within the 3 s wait; its paid button then reports no goods,
        // and the diamonds must stay at the saved 5.
        var a = GameRun.PlayPrepared(game => game.WriteSave(3000, 5, 2, TwoKittens),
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
            game.WriteSave(3000, 5, 2, TwoKittens);
            var a = game.Play("wait 1", "show", "drag Cat0 Cat0#2", "wait 3", "show", "click CloseButton", "wait 1", "show", "wait 5", "show", "quit");
            Assert.Equal("", GameRun.Line(a[1], "popups"));
            Assert.Equal("OfferPurchasePopup", GameRun.Line(a[4], "popups"));
            // Read three seconds after the merge, the offer's countdown starts just under 24
            // hours.
            Assert.Contains("| 23:59:5", GameRun.Line(a[4], "OfferPurchasePopup"));
            Assert.Contains("OfferTab", Clickable(a[7]));
            Assert.StartsWith("23:59:5", GameRun.Value(a[7], "screen", "OfferTimerText"));
            // An ordinal compare works because the timer text is zero-padded to a fixed width:
            // five seconds later the reading must sort lower.
            Assert.True(string.CompareOrdinal(GameRun.Value(a[9], "screen", "OfferTimerText"), GameRun.Value(a[7], "screen", "OfferTimerText")) < 0);

            // Set after the quit, the end lies about 2 s into the next run, so the 3 s wait runs
            // it out and the tab is gone.
            SetTimerEnd(game, TypeTimer.OfferPurchase1000DiamondTimer, 2);
            var b = game.Play("wait 3", "show", "quit");
            Assert.DoesNotContain("OfferTab", Clickable(b[1]));
            Assert.Equal("", game.Errors);

            // Two merges that end under an open popup start the offer once: closed, it stays closed.
            game.WriteSave(3000, 5, 2, new[] { 0, 0, 0, 0 }, more: data =>
            {
                data["ResourcesData"]["Cats"][1]["Position"]["x"] = -1.5;
                data["ResourcesData"]["Cats"][3]["Position"]["x"] = 1.2;
            });
            // Index 8 follows two Close clicks; two level-1 cats on the field show both merges
            // were made, and the empty popup list shows the offer did not open a second time.
            var c = game.Play("click Cat0", "click Cat0#3", "click SettingsButton", "wait 1", "click CloseButton", "wait 2",
                "click CloseButton", "wait 2", "show", "quit");
            Assert.Equal("1,1", GameRun.Value(c[8], "field", "cats"));
            Assert.Equal("", GameRun.Line(c[8], "popups"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void TheSafeShowsItsDiamondsAndPaysThemOutAfterAVideo()
    {
        // The safe starts with 3 diamonds beside the wallet's 5; taking it after the video gives 8
        // and empties both the money line's safe value and the screen label.
        var a = GameRun.PlayPrepared(game => game.WriteSave(3000, 5, 2, TwoKittens, more: data => data["ResourcesData"]["SafeDiamonds"] = 3),
            "show", "click SafeButton", "wait 1", "show", "click SafeTakeButton", "wait 1", "show", "quit");
        Assert.Equal("3", GameRun.Value(a[0], "screen", "SafeDiamonds"));
        Assert.Equal("Crystal safe | 3 | 免费", GameRun.Line(a[3], "SafePopup"));
        Assert.Equal("8", GameRun.Value(a[6], "money", "diamonds"));
        Assert.Equal("0", GameRun.Value(a[6], "money", "safe"));
        Assert.Equal("0", GameRun.Value(a[6], "screen", "SafeDiamonds"));
    }

    [Fact]
    public void TheX2VideoDoublesTheIncomeFor15MinutesWithACountdownThatARestartDoesNotWindBack()
    {
        using (var game = new GameRun())
        {
            game.WriteSave(3000, 5, 2, TwoKittens);
            // Income reads 4 coins a second under x2, against 2 once the timer has run out.
            var a = game.Play("click DoubleCoinsInfoTimer", "wait 1", "click WatchAdButton", "wait 1", "show", "wait 60", "show", "quit");
            Assert.Equal("4", GameRun.Value(a[4], "money", "cps"));
            // The 15-minute countdown reads 00:14:5x one second in and 00:13:5x a minute later.
            Assert.StartsWith("00:14:5", GameRun.Value(a[4], "screen", "X2TimeText"));
            Assert.StartsWith("00:13:5", GameRun.Value(a[6], "screen", "X2TimeText"));

            // The minute waited stays spent after a new start.
            var b = game.Play("show", "wait 840", "show", "quit");
            // The first reading after the restart may not be higher than the last one before it;
            // the 840 s that follow pass the 900 s in total, so income falls back to 2 and the
            // countdown label is gone.
            Assert.True(string.CompareOrdinal(GameRun.Value(b[0], "screen", "X2TimeText"), GameRun.Value(a[6], "screen", "X2TimeText")) <= 0);
            Assert.Equal("2", GameRun.Value(b[2], "money", "cps"));
            Assert.Null(GameRun.Value(b[2], "screen", "X2TimeText"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void AnX2TimerThatEndedWhileTheGameWasClosedIsDroppedAtStart()
    {
        using (var game = new GameRun())
        {
            game.WriteSave(3000, 5, 2, TwoKittens);
            game.Play("click DoubleCoinsInfoTimer", "wait 1", "click WatchAdButton", "wait 1", "quit");
            // Between runs the saved x2 end is put 5 s in the past, so the timer has expired
            // before the next start reads it.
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
        var a = GameRun.PlayPrepared(game => game.WriteSave(3000, 5, 2, new int[0]),
            "wait 149", "show", "wait 2", "show", "click BonusCatAdsButton", "wait 1", "show",
            "wait 209", "show", "click EvolveDiamondsButton", "wait 2", "click CloseButton", "wait 37", "show", "quit");
        // At 149 s there is no popup yet; by 151 s the bonus cat offer is up.
        Assert.Equal("", GameRun.Line(a[1], "popups"));
        Assert.Equal("BonusCatPopup", GameRun.Line(a[3], "popups"));
        // The one level-0 cat is the bonus cat taken for the video; the capsules dropped meanwhile
        // are not in the cats list.
        Assert.Equal("0", GameRun.Value(a[6], "field", "cats"));
        Assert.Equal("BonusEvolvePopup", GameRun.Line(a[8], "popups"));
        Assert.Equal("1", GameRun.Value(a[13], "field", "cats"));
        // Evolving for diamonds leaves a single level-1 cat and takes the saved 5 diamonds down to
        // 0.
        Assert.Equal("0", GameRun.Value(a[13], "money", "diamonds"));
        // The x2 offer comes last, about 400 s into the run.
        Assert.Equal("DoubleCoinsForAdsPopup", GameRun.Line(a[13], "popups"));
    }

    /// <summary>The services, read from what the program logs with GAME_LOG=1.</summary>
    [Fact]
    public void AnalyticsRemindersAndSharesReachTheirServicesAndTheBackKeyQuitsKeepingTheGame()
    {
        // Log makes the program write its service calls to the error stream, which is read here as
        // game.Errors.
        using (var game = new GameRun { Log = true })
        {
            game.WriteSave(3000, 5, 2, TwoKittens);
            game.Play("pause", "resume");
            // The reminders are scheduled when the app loses the focus, and not again on its return.
            Assert.Equal(new[] { "900", "14400", "86400" }, Regex.Matches(game.Errors, @"Notification \d+ in (\d+) s").Select(m => m.Groups[1].Value));

            // Buying a cat for coins sends the analytics event, the share button starts the send
            // intent, and back then quits the run.
            var a = game.Play("click CatShopButton", "wait 1", "click BuyForCoinsButton", "wait 1", "click CloseButton", "wait 1",
                "click ShareButton", "wait 1", "back", "show");
            Assert.Contains("SendEvent(cat_shop_purchase, typeMoney=Coin;cat_type=0;count=1;result=yes)", game.Errors);
            Assert.Contains("startActivity: android.intent.action.SEND", game.Errors);
            // The back key's quit ends the program before `show`; the quit question took the focus, which saved the cat.
            Assert.DoesNotContain("money:", a.Last());
            // Logging goes off before the restart so the closing check of Errors sees no log
            // lines.
            game.Log = false;
            // Three level-0 cats after the restart: the two saved plus the one bought before back
            // quit.
            Assert.Equal("0,0,0", GameRun.Value(game.Play("show", "quit")[0], "field", "cats"));
            Assert.Equal("", game.Errors);
        }
    }
}
