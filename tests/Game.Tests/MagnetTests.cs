using Xunit;

/// <summary>The magnet: the UFO upgrade merges a pair of equal cats on its own timer.</summary>
public class MagnetTests
{
    [Fact]
    public void TheFirstUfoLevelMergesAPairWithinItsIntervalShowsTheCountdownAndStartsAgain()
    {
        // The first three lessons passed, coins enough, 9 cats opened (the UFO row opens above 8), two cats of level 0.
        var a = GameRun.PlayPrepared(game => game.WriteSave(1000000, 0, 9, new[] { 0, 0 }, 3),
            "wait 1", "click UpgradeButton", "wait 1", "click UpgradeBuyButton#5", "click CloseButton",
            "wait 2", "show", "wait 10", "show", "wait 3", "show", "quit");
        Assert.Equal("0,0", GameRun.Value(a[6], "field", "cats"));
        // 9 s at level 1, shown one above the seconds left: 2 s after buying it reads 8.
        Assert.Equal("8", GameRun.Value(a[6], "screen", "MagnetTime"));
        Assert.Equal("1", GameRun.Value(a[8], "field", "cats"));
        Assert.NotEqual("0", GameRun.Value(a[10], "screen", "MagnetTime"));
    }
}
