using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The lessons after the first, the tasks and the idle hints.</summary>
public class LessonsTests
{
    [Fact]
    public void TheLaterLessonsPassInTurnAsTheirConditionsComeAndTheirButtonsStayAfterARestart()
    {
        using (var game = new GameRun())
        {
            game.WriteSave(3000, 0, 4, new[] { 3, 3, 0, 0, 0, 0, 0, 0 }, 1);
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
            game.WriteSave(3000, 0, 2, new[] { 1 }, 1);
            game.Play("click Cat1", "click Cat1", "click Cat1", "quit");
            var a = game.Play(new[] { "click TaskButton", "wait 1", "show", "click CloseButton", "wait 1" }
                .Concat(Enumerable.Repeat("click Cat1", 22))
                .Concat(new[] { "wait 2", "click TaskButton", "wait 1", "show", "click TaskActionButton", "wait 3", "show", "quit" }).ToArray());
            Assert.Contains("| 3/25 |", GameRun.Line(a[2], "TaskPopup"));
            Assert.Contains("| 25/25 |", GameRun.Line(a[30], "TaskPopup"));
            double paid = double.Parse(GameRun.Value(a[33], "money", "coins")) - double.Parse(GameRun.Value(a[30], "money", "coins"));
            Assert.InRange(paid, 500, 520);
            // The next task shows its own reward.
            Assert.Contains("| Open 2 capsules | 0/2 | 300 |", GameRun.Line(a[33], "TaskPopup"));
            Assert.Equal("", game.Errors);
        }
    }

    /// <summary>The game's hand logs each time it starts showing.</summary>
    [Fact]
    public void AMergeHintAppearsAfterTenIdleSecondsAndNotBefore()
    {
        using (var game = new GameRun())
        {
            game.WriteSave(3000, 0, 1, new[] { 0, 0 }, 1);
            game.Log = true;
            game.Play("wait 9", "quit");
            Assert.DoesNotContain("ChangeVisible: active = True", game.Errors);
            game.Play("wait 11", "quit");
            Assert.Contains("ChangeVisible: active = True", game.Errors);

            // After the lessons the merge hint of the first idle minute stays on: a popup then hides the running hand.
            game.WriteSave(3000, 0, 2, new[] { 0, 0, 1 });
            game.Play("wait 11", "click SettingsButton", "quit");
            Assert.Contains("ChangeVisible: active = False", game.Errors);
        }
    }

    /// <summary>Upgrades bought before the upgrade task starts complete it, and a later upgrade completes no other task.</summary>
    [Fact]
    public void TheUpgradeTaskStartedFullEndsAndALaterUpgradeLeavesTheNextTaskOpen()
    {
        var a = GameRun.PlayPrepared(game => game.WriteSave(100000, 0, 6, new[] { 0, 1, 2, 3, 4 }, 4, data =>
            {
                data["ProgressData"]["PassedTaskScenarios"] = JsonNode.Parse("[1,2,3,4,5]");
                data["StatisticData"]["buyUpgradeCount"] = 4;
            }),
            "click TaskButton", "wait 1", "click TaskActionButton", "wait 3", "click CloseButton", "wait 1",
            "click UpgradeButton", "wait 1", "click UpgradeBuyButton", "wait 3", "click YesButton", "wait 1", "click CloseButton", "wait 1",
            "click TaskButton", "wait 1", "click TaskActionButton", "wait 3", "click TaskButton", "wait 1", "show", "quit");
        // The crystal task's button only closes its popup: no crystals paid, the task still open.
        Assert.Contains("| Buy 2 cats for crystals | 0/2 |", GameRun.Line(a[20], "TaskPopup"));
        Assert.Equal("5", GameRun.Value(a[20], "money", "diamonds"));
    }
}
