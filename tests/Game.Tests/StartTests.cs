/*
 * Plays one GameRun twice by scripted commands and checks the screens: the first run starts at
 * zero coins behind NextButton and ends on a Capsule screen holding 2500 coins and 5 diamonds,
 * while the second starts there with no errors.
 */
using Xunit;

/// <summary>The start: the loader, the comic on a first run, the main screen afterwards.</summary>
public class StartTests
{
    [Fact]
    public void FirstRunShowsTheComicThenTheMainScreenAndTheSecondRunGoesStraightThere()
    {
        using (var game = new GameRun())
        {
            // Results line up with commands by position: index 0 is the first show, 1 to 4 the
            // clicks, 5 the wait, 6 the second show.
            var first = game.Play("show", "click NextButton", "click NextButton", "click NextButton", "click NextButton", "wait 2", "show", "quit");
            Assert.Contains("NextButton", GameRun.Line(first[0], "click"));
            Assert.Equal("0", GameRun.Value(first[0], "money", "coins"));
            Assert.Equal("ok", first[1]);
            Assert.Equal("2500", GameRun.Value(first[6], "money", "coins"));
            Assert.Equal("5", GameRun.Value(first[6], "money", "diamonds"));
            Assert.DoesNotContain("NextButton", GameRun.Line(first[6], "click"));
            Assert.Contains("Capsule", GameRun.Line(first[6], "click"));

            var second = game.Play("show", "quit");
            Assert.Equal("2500", GameRun.Value(second[0], "money", "coins"));
            Assert.Equal("5", GameRun.Value(second[0], "money", "diamonds"));
            Assert.DoesNotContain("NextButton", GameRun.Line(second[0], "click"));
            Assert.Equal("", game.Errors);
        }
    }
}
