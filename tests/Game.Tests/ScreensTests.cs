/*
 * Plays the game's screens through GameRun: the cat, upgrade and hat shops, best buy, the wiki,
 * settings and regions. The static import of GameRun lets PlayPrepared, Line and Value be called
 * unqualified. Each script's result array is indexed by the command's position, so a[4] is what
 * the fifth command, a show, printed. Most tests run once from a written save; the hat and
 * settings tests keep one GameRun, so a second Play, or the prefs file the run leaves, shows what
 * was kept.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;
using static GameRun;

/// <summary>The screens: cat, upgrade and hat shops, best buy, wiki, settings and regions.</summary>
public class ScreensTests
{
    [Fact]
    public void CatShopSellsForCoinsDiamondsAndVideoLocksTheNewestCatsAndBestBuyBuysTheBestValue()
    {
        // One cat is bought each way from the open shop, for coins, diamonds and a video, then
        // best buy is pressed after the shop closes.
        var a = PlayPrepared(game => game.WriteSave(2500, 50, 6, new[] { 0, 1, 2, 3 }),
            "click CatShopButton", "wait 1", "show", "click BuyForCoinsButton", "show", "click BuyForDiamondsButton",
            "click BuyForAdsButton", "wait 3", "show", "click CloseButton", "wait 1", "click BestBuyButton", "show", "quit");
        // 560 x 2.8^id; the rows of the four newest cats show how many cats open them.
        Assert.Contains("| 560 | 1 | Tabby", Line(a[2], "CatShopPopup"));
        Assert.Contains("| 1,567 | Free | Ginger | Produces 5 coins a second Bought: 0 | 1 | Tuxedo", Line(a[2], "CatShopPopup"));
        // No third coin-buy button is offered in the shop as first opened.
        Assert.DoesNotContain("BuyForCoinsButton#3", Line(a[2], "click"));
        Assert.Equal("1960", Value(a[4], "money", "coins"));
        Assert.Contains("Bought: 1 | 643 |", Line(a[4], "CatShopPopup"));
        Assert.Equal("49", Value(a[8], "money", "diamonds"));
        // The three buys add two level-0 cats and one level-1 cat to the saved 0, 1, 2 and 3.
        Assert.Equal("0,0,0,1,1,2,3", Value(a[8], "field", "cats"));
        // Best buy shows 643 before it is pressed and 740 after, having added another level-0 cat.
        Assert.Contains("BestBuyPrice=643", Line(a[8], "screen"));
        Assert.Equal("1413", Value(a[12], "money", "coins"));
        Assert.Equal("0,0,0,0,1,1,2,3", Value(a[12], "field", "cats"));
        Assert.Contains("BestBuyPrice=740", Line(a[12], "screen"));
    }

    [Fact]
    public void ShortagesOpenOffersPayingCoinsTheDoubleCoinsOfferOnceAndAFullRegionNoRoom()
    {
        // With 100 coins and 3 diamonds each shortage opens its popup: the coin one pays 800 coins
        // for the 3 diamonds, the diamond one leads to the store, and the second coin shortage is
        // paid by video.
        var a = PlayPrepared(game => game.WriteSave(100, 3, 6, new[] { 0, 1, 2, 3 }),
            "click CatShopButton", "wait 1", "click BuyForCoinsButton", "wait 1", "show",
            "click NoCoinsDiamondsButton", "wait 1", "show", "click BuyForDiamondsButton", "wait 1", "show",
            "click YesButton", "wait 1", "show", "click CloseButton", "wait 1", "click NoButton", "wait 1",
            "click CatShopButton", "wait 1", "click BuyForCoinsButton#2", "wait 1", "click NoCoinsAdsButton", "wait 3", "show",
            "click CloseButton", "wait 1", "show", "quit");
        Assert.Equal("Not enough coins | 800 | Watch a video | 3 | No thanks", Line(a[4], "NoCoinsPopup"));
        Assert.Equal("CatShopPopup", Line(a[7], "popups"));
        Assert.Equal("960", Value(a[7], "money", "coins"));
        Assert.Equal("0", Value(a[7], "money", "diamonds"));
        // The coin shortage armed the double-coins offer; the shop's next close opens it.
        Assert.Equal("DoubleCoinsForAdsPopup,NoDiamondsPopup", Line(a[10], "popups"));
        // Yes replaces the no-diamonds popup with the crystal store, while the double-coins offer
        // stays listed.
        Assert.Equal("DoubleCoinsForAdsPopup,StoreDiamondPopup", Line(a[13], "popups"));
        Assert.Equal("CatShopPopup", Line(a[24], "popups"));
        Assert.Equal("1940", Value(a[24], "money", "coins"));
        // The double-coins offer, refused once with No, does not open again after the second
        // shortage, so no popup remains.
        Assert.Equal("", Line(a[27], "popups"));

        // A region already holding 16 cats: the coin buy opens the no-room popup, and Yes returns
        // to the shop with the field unchanged.
        a = PlayPrepared(game => game.WriteSave(5000, 5, 6, new[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1 }),
            "click CatShopButton", "wait 1", "click BuyForCoinsButton", "wait 1", "show", "click YesButton", "wait 1", "show", "quit");
        Assert.Contains("16/16", Line(a[4], "NoRoomPopup"));
        Assert.Equal("CatShopPopup", Line(a[7], "popups"));
        Assert.Equal("0,0,0,0,0,0,0,0,1,1,1,1,1,1,1,1", Value(a[7], "field", "cats"));
    }

    [Fact]
    public void UpgradesAreBoughtWithTheirPopupsTakeEffectAndLockedRowsRefuse()
    {
        // Four upgrade rows are bought in turn, each purchase opening its own popup that Yes
        // closes; a second laboratory level then finds too few diamonds.
        var a = PlayPrepared(game => game.WriteSave(10000, 15, 9, new[] { 0 }),
            "click UpgradeButton", "wait 1", "click UpgradeBuyButton", "wait 1", "show", "click YesButton", "wait 1",
            "click UpgradeBuyButton#2", "wait 1", "show", "click YesButton", "wait 1", "click UpgradeBuyButton#3", "wait 1", "show", "click YesButton", "wait 1",
            "click UpgradeBuyButton#4", "wait 1", "show", "click YesButton", "wait 1", "show",
            "click UpgradeBuyButton#3", "wait 1", "show", "click NoButton", "wait 1", "click CloseButton", "wait 8", "show",
            "click Capsule", "wait 2", "show", "quit");
        Assert.Contains("Rocket assembly level 1!", Line(a[4], "TimeUpgradeBoughtPopup"));
        Assert.Contains("Kitty bank level 1!", Line(a[9], "KittyBankUpgradeBoughtPopup"));
        Assert.Contains("Cat laboratory level 1!", Line(a[14], "KittyLaboratoryLevelUpgradeBoughtPopup"));
        Assert.Contains("level 2 cats", Line(a[19], "KittyLevelUpgradeBoughtPopup"));
        Assert.Contains("| 150 > 180 |", Line(a[22], "UpgradeShopPopup"));
        Assert.Equal("7009", Value(a[22], "money", "coins"));
        Assert.Equal("NoDiamondsPopup", Line(a[25], "popups"));
        // Capsules come every 9 s instead of 10: the second one is there by now; it holds a cat 1.
        Assert.Equal("2", Value(a[30], "field", "capsules"));
        // Opening the capsule gives a level-1 cat beside the saved level-0 one.
        Assert.Equal("0,1", Value(a[33], "field", "cats"));

        // Kitty bank opens with the sixth cat: first its row refuses, then too few coins open NoCoins.
        a = PlayPrepared(game => game.WriteSave(2000, 0, 5, new[] { 0, 4, 4 }),
            "click UpgradeButton", "wait 1", "click UpgradeBuyButton#2", "wait 1", "show", "click CloseButton", "wait 1",
            "drag Cat4 Cat4#2", "wait 2", "click YesButton", "wait 2", "click CloseButton", "wait 1", "click UpgradeButton", "wait 1", "click UpgradeBuyButton#2", "wait 1", "show",
            "click YesButton", "wait 1", "click UpgradeBuyButton#2", "wait 1", "show", "quit");
        // Coins rise above the saved 2000, so the refused kitty bank row took none.
        Assert.Equal("2114", Value(a[4], "money", "coins"));
        // The merge opened the special offer; it is closed first.
        Assert.Contains("KittyBankUpgradeBoughtPopup", Line(a[17], "popups"));
        // The second kitty bank level then needs more coins than remain.
        Assert.Contains("NoCoinsPopup", Line(a[22], "popups"));
    }

    [Fact]
    public void HatShopSwipesSellsAndChoosesHatsPerCat()
    {
        using (var game = new GameRun())
        {
            // Cats 0, 0 and 1 with 20 diamonds; the shop opens on the first cat, whose worn hat
            // shows Selected.
            game.WriteSave(3000, 20, 6, new[] { 0, 0, 1 });
            var a = game.Play("click HatShopButton", "wait 1", "show", "swipe HatSwipeArea left", "wait 1", "show", "click HatBuyButton", "wait 1", "show",
                "swipe CatSwipeArea left", "wait 1", "show", "swipe CatSwipeArea right", "wait 1", "swipe HatSwipeArea right", "wait 1", "show",
                "click HatSelectButton", "wait 1", "click NextHatButton", "wait 1", "click NextHatButton", "wait 1", "click NextHatButton", "wait 1",
                "click HatBuyButton", "wait 1", "show", "quit");
            // The second field of the popup line is the hat button's caption: Selected, Select or
            // a price.
            Func<int, string> button = i => Line(a[i], "HatShopPopup").Split(" | ")[1];
            Assert.Equal("Selected", button(2));
            Assert.Equal("1K", button(5));
            Assert.Equal("2016", Value(a[8], "money", "coins"));
            // Swiped to the next cat, the same hat is still offered at 1K, so buying it for the
            // first cat did not give it to this one.
            Assert.Equal("1K", button(11));
            // Back on the first cat and its first hat, the button reads Select, not Selected,
            // after the 1K purchase.
            Assert.Equal("Select", button(16));
            Assert.Equal("Selected", button(27));
            // The hat reached by three Next clicks costs 5 of the saved 20 diamonds.
            Assert.Equal("15", Value(a[27], "money", "diamonds"));
            // Cat 0 wears hat 3 (the worn hat comes first) and owns hats 1 and 0.
            var save = JsonDocument.Parse(File.ReadAllText(Path.Combine(game.DataFolder, "prefs.json"))).RootElement.GetProperty("Strings").GetProperty("Data").GetString();
            Assert.Contains("\"IdCat\":0,\"BoughtHats\":[3,1,0]", save);
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void WikiListsEveryCatWithDetailsOfTheOpenedOnes()
    {
        // 8 of the 25 cats are opened; the eighth wiki button is the last opened cat, and Next
        // from it reaches an unopened one shown as question marks.
        var a = PlayPrepared(game => game.WriteSave(0, 0, 8, new[] { 0 }),
            "click WikiButton", "wait 1", "show", "click WikiCatButton(Clone)#8", "wait 1", "show", "click WikiNextButton", "wait 1", "show",
            "click WikiPrevButton", "wait 1", "click WikiPrevButton", "wait 1", "show",
            "click CloseButton", "wait 1", "click WikiButton", "wait 1", "click WikiCatButton(Clone)", "wait 1", "show", "quit");
        Assert.Equal("Cats | Opened 8/25", Line(a[2], "WikiPopup"));
        Assert.StartsWith("Crater Cat | 340 | 2m | Sleeps", Line(a[5], "WikiDetailPopup"));
        Assert.Equal("??? | ? | ? | ???", Line(a[8], "WikiDetailPopup"));
        // Two Prev clicks from the ninth cat land on the seventh.
        Assert.StartsWith("Moon Kitten | 150 | 1.5m |", Line(a[13], "WikiDetailPopup"));
        Assert.StartsWith("Kitten | 1 |", Line(a[20], "WikiDetailPopup"));
        // The first cat's detail offers no Prev button.
        Assert.DoesNotContain("WikiPrevButton", Line(a[20], "click"));
    }

    [Fact]
    public void SettingsToggleSoundAndMusicKeptInTheSaveAndMoreGamesOpensTheStore()
    {
        using (var game = new GameRun())
        {
            game.WriteSave(3000, 0, 6, new[] { 0 });
            // The stand-in logs opened links with GAME_LOG=1.
            game.Log = true;
            // Both toggles start on, and More games logs the store link it opens.
            var a = game.Play("click SettingsButton", "wait 1", "show", "click SoundToggle", "click MusicToggle", "click MoreGamesButton", "quit");
            Assert.StartsWith("Sound | ON | Music | ON |", Line(a[2], "SettingsPopup"));
            Assert.Contains("OpenURL: market://search?q=pub:Sample+Studio", game.Errors);
            // Both were saved off; music goes on again. The open popup keeps taps from the screen behind it.
            game.Log = false;
            var b = game.Play("click SettingsButton", "wait 1", "click MusicToggle", "show", "click BestBuyButton", "wait 1", "show",
                "click CloseButton", "wait 1", "click BestBuyButton", "wait 1", "show", "quit");
            Assert.StartsWith("Sound | OFF | Music | ON |", Line(b[3], "SettingsPopup"));
            // Best buy pressed under the open settings popup adds no cat; after Close it adds one.
            Assert.Equal("0", Value(b[6], "field", "cats"));
            Assert.Equal("0,0", Value(b[11], "field", "cats"));
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void RegionsChangeByButtonsAndSwipesLockedOnesRefuseAndRestartNeedsCats()
    {
        // Cats 0 and 1 sit in region 0 and cats 6 and 7 in region 1; the next region to the left
        // is locked.
        var a = PlayPrepared(game => game.WriteSave(0, 0, 8, new[] { 0, 1, 6, 7 }),
            "wait 2", "show", "click RegionButton1", "wait 2", "show", "swipe RegionPager right", "wait 2", "show",
            "swipe RegionPager left", "wait 2", "swipe RegionPager left", "wait 1", "show", "click YesButton", "wait 1", "click LockRegionButton", "wait 1", "show", "quit");
        // Cats 0, 1, 6 and 7 give 0 + 1 + 63 + 127 of 2^12 - 1.
        Assert.Contains("LockProgress=4.66%", Line(a[1], "screen"));
        Assert.Equal("6,7", Value(a[4], "field", "cats"));
        Assert.Equal("0,1", Value(a[7], "field", "cats"));
        Assert.Equal("0", Value(a[7], "region", "actual"));
        Assert.Equal("LockedRegionPopup", Line(a[12], "popups"));
        // The swipe to the locked region leaves actual at 1 and opens the locked popup; after Yes
        // the lock button opens it again.
        Assert.Equal("1", Value(a[12], "region", "actual"));
        Assert.Equal("LockedRegionPopup", Line(a[17], "popups"));

        // Choosing a new region's planet is tested in FieldTests.
        a = PlayPrepared(game => game.WriteSave(0, 0, 25, new[] { 0, 24 }),
            "click RegionButton4", "wait 2", "click RestartButton", "wait 1", "show", "quit");
        Assert.Equal("ProgressPlanetPopup", Line(a[4], "popups"));
        a = PlayPrepared(game => game.WriteSave(0, 0, 28, new[] { 0, 24 }),
            "click RegionButton4", "wait 2", "click RestartButton", "wait 1", "show", "click YesButton", "wait 3", "show", "quit");
        Assert.Equal("RestartGamePopup", Line(a[4], "popups"));
        Assert.Equal("actual=0 opened=1 universe=0 level=1", Line(a[7], "region"));
    }
}
