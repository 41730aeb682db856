using System;
using System.Linq;
using Xunit;

/// <summary>The lessons after the first, the tasks and the idle hints.</summary>
public class LessonsTests
{
    /// <summary>A save after the first lesson: 3000 coins, the given count of cats opened, these cats on the field.</summary>
    private static void PrepareSave(GameRun game, int opened, params int[] cats)
    {
        game.WriteSave(new
        {
            ResourcesData = new { Money = 3000, Cats = cats.Select((id, i) => new { Id = id, IdRegion = 0, Position = new { x = i % 4 - 2, y = i / 4 - 1, z = 0 } }) },
            ProgressData = new { OpenedCatsInRegion = new[] { new { OpenedCats = Enumerable.Repeat(new { }, opened) } }, PassedTutorialScenarios = new[] { 1 } },
            StatisticData = new { IsIntoComicsShown = true },
        });
    }

    [Fact]
    public void TheLaterLessonsPassInTurnAsTheirConditionsComeAndTheirButtonsStayAfterARestart()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 4, 3, 3, 0, 0, 0, 0, 0, 0);
            var a = game.Play("show", "click CatShopButton", "wait 1", "click BuyForCoinsButton", "wait 1", "click CloseButton", "wait 2", "show",
                "drag Cat3 Cat3#2", "wait 2", "click YesButton", "wait 2", "show",
                "click UpgradeButton", "wait 1", "click UpgradeBuyButton", "wait 1", "click YesButton", "wait 1", "click CloseButton", "wait 2",
                "drag Cat0 Cat0#2", "wait 1", "drag Cat0 Cat0#2", "wait 1", "drag Cat0 Cat0#2", "wait 2", "show",
                "click NoButton", "wait 2", "click TaskButton", "wait 1", "click CloseButton", "wait 2", "quit");
            // 4 cats opened: the cat shop lesson shows its button; the upgrade button waits for a 5th cat.
            Assert.Contains("CatShopButton", GameRun.Line(a[0], "click"));
            Assert.DoesNotContain("UpgradeButton", GameRun.Line(a[0], "click"));
            // The first purchase: a 7th cat of level 0.
            Assert.Equal("0,0,0,0,0,0,0,3,3", GameRun.Value(a[7], "field", "cats"));
            Assert.DoesNotContain("UpgradeButton", GameRun.Line(a[7], "click"));
            Assert.Contains("UpgradeButton", GameRun.Line(a[12], "click"));
            // Three merges after the x2 lesson starts open its offer.
            Assert.Equal("DoubleCoinsForAdsPopup", GameRun.Line(a[27], "popups"));

            var b = game.Play("show", "quit");
            string click = GameRun.Line(b[0], "click");
            Assert.Contains("CatShopButton", click);
            Assert.Contains("UpgradeButton", click);
            Assert.Contains("DoubleCoinsInfoTimer", click);
            Assert.Equal("", game.Errors);
        }
    }

    [Fact]
    public void TaskProgressSurvivesARestartAndTheDoneTaskPaysOnceAndTheNextFollows()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 2, 1);
            game.Play("click Cat1", "click Cat1", "click Cat1", "quit");
            var a = game.Play(new[] { "click TaskButton", "wait 1", "show", "click CloseButton", "wait 1" }
                .Concat(Enumerable.Repeat("click Cat1", 22))
                .Concat(new[] { "wait 2", "click TaskButton", "wait 1", "show", "click TaskActionButton", "wait 3", "show", "quit" }).ToArray());
            Assert.Contains("| 3/25 |", GameRun.Line(a[2], "TaskPopup"));
            Assert.Contains("| 25/25 |", GameRun.Line(a[30], "TaskPopup"));
            double paid = double.Parse(GameRun.Value(a[33], "money", "coins")) - double.Parse(GameRun.Value(a[30], "money", "coins"));
            Assert.InRange(paid, 500, 520);
            Assert.Contains("| 0/2 |", GameRun.Line(a[33], "TaskPopup"));
            Assert.Equal("", game.Errors);
        }
    }

    /// <summary>The game's hand logs each time it starts showing (GAME_LOG=1 sends the log to stderr).</summary>
    [Fact]
    public void AMergeHintAppearsAfterTenIdleSecondsAndNotBefore()
    {
        using (var game = new GameRun())
        {
            PrepareSave(game, 1, 0, 0);
            Environment.SetEnvironmentVariable("GAME_LOG", "1");
            try
            {
                game.Play("wait 9", "quit");
                Assert.DoesNotContain("ChangeVisible: active = True", game.Errors);
                game.Play("wait 11", "quit");
                Assert.Contains("ChangeVisible: active = True", game.Errors);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_LOG", null);
            }
        }
    }
}
