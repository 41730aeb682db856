using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>The magnet: the UFO upgrade merges a pair of equal cats on its own timer.</summary>
public class MagnetTests
{
    /// <summary>The first three lessons passed, coins enough, 9 cats opened (the UFO row opens above 8), two cats of level 0.</summary>
    private static void PrepareSave(GameRun game)
    {
        string opened = "{\"OpenedCats\":[" + string.Join(",", Enumerable.Repeat("{}", 3)) + "]}";
        string cat = "{\"Id\":0,\"IdRegion\":0,\"Position\":{\"x\":X,\"y\":0,\"z\":0}}";
        string data = "{\"ResourcesData\":{\"Money\":1000000,\"Cats\":[" + cat.Replace("X", "-1") + "," + cat.Replace("X", "1") + "]},"
            + "\"ProgressData\":{\"OpenedCatsInRegion\":[{\"OpenedCats\":[" + string.Join(",", Enumerable.Repeat("{}", 6)) + "]}," + opened + "],"
            + "\"PassedTutorialScenarios\":[1,2,3]},\"StatisticData\":{\"IsIntoComicsShown\":true}}";
        Directory.CreateDirectory(game.DataFolder);
        File.WriteAllText(Path.Combine(game.DataFolder, "prefs.json"), "{\"Ints\":{\"IsJson\":1},\"Strings\":{\"Data\":" + JsonSerializer.Serialize(data) + "}}");
    }

    [Fact]
    public void TheFirstUfoLevelMergesAPairWithinItsIntervalShowsTheCountdownAndStartsAgain()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game);
            var a = game.Play("wait 1", "click UpgradeButton", "wait 1", "click UpgradeBuyButton#5", "click CloseButton",
                "wait 2", "show", "wait 10", "show", "wait 3", "show", "quit");
            Assert.Equal("0,0", GameRun.Value(a[6], "field", "cats"));
            // 9 s at level 1, shown one above the seconds left: 2 s after buying it reads 8.
            Assert.Equal("8", GameRun.Value(a[6], "screen", "MagnetTime"));
            Assert.Equal("1", GameRun.Value(a[8], "field", "cats"));
            Assert.NotEqual("0", GameRun.Value(a[10], "screen", "MagnetTime"));
            Assert.Equal("", game.Errors);
        }
    }
}
