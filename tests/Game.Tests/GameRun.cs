using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Runs the program itself, as a player does: `dotnet Game.dll --data DIR`, typed commands on its
/// input, one answer per command on its output. The data folder lives as long as this object.
/// </summary>
public sealed class GameRun : IDisposable
{
    public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    private string Prefs => Path.Combine(DataFolder, "prefs.json");

    /// <summary>What the last run wrote on its error stream (exceptions the engine caught, and its log with Log set).</summary>
    public string Errors { get; private set; } = "";

    /// <summary>Runs the program with GAME_LOG=1: the game's log and what the services were sent go to the error stream.</summary>
    public bool Log { get; set; }

    /// <summary>Starts the program on the data folder, types the commands and returns each one's answer.</summary>
    public List<string> Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\" --data \"" + DataFolder + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        if (Log)
        {
            start.Environment["GAME_LOG"] = "1";
        }
        using (var process = Process.Start(start))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            var lines = process.StandardOutput.ReadToEnd().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
            Assert.True(process.WaitForExit(120000), "the program did not end");
            Errors = error.Result;
            return Answers(commands, lines);
        }
    }

    /// <summary>One run on a fresh data folder that `prepare` readies; the program must raise nothing.</summary>
    public static List<string> PlayPrepared(Action<GameRun> prepare, params string[] commands)
    {
        using (var game = new GameRun())
        {
            prepare(game);
            var answers = game.Play(commands);
            Assert.Equal("", game.Errors);
            return answers;
        }
    }

    /// <summary>
    /// Writes the save that the next run starts from (the "Data" pref, JSON; other prefs go), as a player leaves it
    /// after the first `lessons` lessons: these coins and diamonds, the first `opened` cats opened (six a region),
    /// these cats spread over the field four a row; sound and music on, the second session, saved an hour ahead
    /// so that no time away is paid. `more` changes it further.
    /// </summary>
    public void WriteSave(int coins, int diamonds, int opened, int[] cats, int lessons = 4, Action<JsonNode> more = null)
    {
        var data = JsonSerializer.SerializeToNode(new
        {
            MusicVolume = 1, SoundVolume = 1, lastsave = DateTime.Now.AddHours(1).ToBinary().ToString(),
            ResourcesData = new { Diamonds = diamonds, Money = coins, Cats = cats.Select((id, i) => new { Id = id, IdRegion = Math.Min(id / 6, 4), Position = new { x = i % 4 * 4 / 3.0 - 2, y = i / 4 * 4 / 3.0 - 2, z = 0 } }) },
            ProgressData = new
            {
                OpenedCatsInRegion = Enumerable.Range(0, (opened + 5) / 6).Select(region => new { OpenedCats = Enumerable.Repeat(new { }, Math.Min(6, opened - region * 6)) }),
                CountOfBoughtCatsForMoney = Enumerable.Repeat(new { }, opened),
                PassedTutorialScenarios = Enumerable.Range(1, lessons),
            },
            StatisticData = new { IsIntoComicsShown = true, Session = 1 },
        });
        more?.Invoke(data);
        Directory.CreateDirectory(DataFolder);
        File.WriteAllText(Prefs, JsonSerializer.Serialize(new { Ints = new { IsJson = 1 }, Strings = new { Data = data.ToJsonString() } }));
    }

    /// <summary>Changes the save that the last run left; other prefs stay.</summary>
    public void EditSave(Action<JsonNode> change)
    {
        var prefs = JsonNode.Parse(File.ReadAllText(Prefs));
        var data = JsonNode.Parse((string)prefs["Strings"]["Data"]);
        change(data);
        prefs["Strings"]["Data"] = data.ToJsonString();
        File.WriteAllText(Prefs, prefs.ToJsonString());
    }

    /// <summary>`show` answers with several lines closed by "ok"; every other command with one line.</summary>
    private static List<string> Answers(string[] commands, List<string> lines)
    {
        var answers = new List<string>();
        int next = 0;
        foreach (var command in commands)
        {
            if (next >= lines.Count)
            {
                break;
            }
            if (command.Trim() == "show")
            {
                int end = lines.IndexOf("ok", next);
                answers.Add(string.Join("\n", lines.GetRange(next, (end < 0 ? lines.Count : end + 1) - next)));
                next = end < 0 ? lines.Count : end + 1;
            }
            else
            {
                answers.Add(lines[next++]);
            }
        }
        return answers;
    }

    /// <summary>The value of `key=` on the `label:` line of a `show` answer.</summary>
    public static string Value(string show, string label, string key)
    {
        var line = show.Split('\n').First(l => l.StartsWith(label + ":"));
        var part = line.Substring(label.Length + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(p => p.StartsWith(key + "="));
        return part == null ? null : part.Substring(key.Length + 1);
    }

    /// <summary>The rest of the `label:` line of a `show` answer.</summary>
    public static string Line(string show, string label)
    {
        return show.Split('\n').First(l => l.TrimStart().StartsWith(label + ":")).TrimStart().Substring(label.Length + 1).Trim();
    }

    public void Dispose()
    {
        if (Directory.Exists(DataFolder))
        {
            Directory.Delete(DataFolder, true);
        }
    }
}
