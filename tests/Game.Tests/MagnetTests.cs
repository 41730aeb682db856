using System.Linq;
using Xunit;

/// <summary>The magnet: the UFO upgrade merges a pair of equal cats on its own timer.</summary>
public class MagnetTests
{
    [Fact]
    public void TheFirstUfoLevelMergesAPairWithinItsIntervalShowsTheCountdownAndStartsAgain()
    {
        // The first three lessons passed, coins enough, 9 cats opened (the UFO row opens above 8), two cats of level 0.
        var a = GameRun.PlayPrepared(game => game.WriteSave(new
            {
                ResourcesData = new { Money = 1000000, Cats = new[] { -1, 1 }.Select(x => new { Id = 0, IdRegion = 0, Position = new { x, y = 0, z = 0 } }) },
                ProgressData = new { OpenedCatsInRegion = new[] { 6, 3 }.Select(n => new { OpenedCats = Enumerable.Repeat(new { }, n) }), PassedTutorialScenarios = new[] { 1, 2, 3 } },
                StatisticData = new { IsIntoComicsShown = true },
            }),
            "wait 1", "click UpgradeButton", "wait 1", "click UpgradeBuyButton#5", "click CloseButton",
            "wait 2", "show", "wait 10", "show", "wait 3", "show", "quit");
        Assert.Equal("0,0", GameRun.Value(a[6], "field", "cats"));
        // 9 s at level 1, shown one above the seconds left: 2 s after buying it reads 8.
        Assert.Equal("8", GameRun.Value(a[6], "screen", "MagnetTime"));
        Assert.Equal("1", GameRun.Value(a[8], "field", "cats"));
        Assert.NotEqual("0", GameRun.Value(a[10], "screen", "MagnetTime"));
    }
}
