/*
 * Tests the save path of PlayerData, SaveController, PlayerPrefs and TimeController inside the
 * test process, without running the game. TempData resets Engine and points its DataPath at a new
 * temp folder, so each test starts from empty prefs. Start plays a program start by reloading the
 * prefs file and clearing PlayerData's static instance before Init, and Quit saves PlayerData and
 * then writes the prefs file. Engine.Run moves the clock between these calls, so the tests can
 * check how timers count while the game runs and while it is closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A reset engine with PlayerPrefs in a fresh temp folder, deleted afterwards.</summary>
internal sealed class TempData : IDisposable
{
    /// <summary>
    /// A new Guid in "N" form gives each instance its own folder; the folder may never be created,
    /// which Dispose allows for.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));

    public TempData()
    {
        // The engine is reset before DataPath is set and the prefs reloaded, so the prefs come
        // from the new, empty folder.
        Engine.Reset();
        Engine.DataPath = folder;
        PlayerPrefs.Reload();
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        // DataPath goes back to "save" once the folder is gone.
        Engine.DataPath = "save";
    }
}

/// <summary>The save through PlayerData and SaveController: what a restart brings back, old saves, timers.</summary>
public class SaveTests
{
    /// <summary>A start of the program on the data folder: prefs read from the file, PlayerData loaded.</summary>
    internal static void Start()
    {
        PlayerPrefs.Reload();
        // Clearing the private static instance makes Init build PlayerData again from the reloaded
        // prefs instead of keeping the object from the last start.
        typeof(PlayerData).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        PlayerData.Init();
    }

    /// <summary>A save and the end of the program, which writes the prefs file.</summary>
    private static void Quit()
    {
        PlayerData.Save();
        PlayerPrefs.Save();
    }

    private static double TimeLeft(TypeTimer type)
    {
        var time = TimeController.Instance;
        // Seconds left on the timer of that type at the engine's current time.
        return time.GetTimeLeft(time.GetTimer(type), time.GetCurrentTime()).TotalSeconds;
    }

    [Fact]
    public void SaveReloadsWithWalletProgressStatisticsAndRunningTimers()
    {
        using var data = new TempData();
        Start();
        var wallet = PlayerData.PlayerResourcesData;
        var progress = PlayerData.PlayerProgressData;
        var statistics = PlayerData.PlayerStatisticData;
        wallet.AddMoney(1500, TypeMoney.Coin);
        // The reload reads 15 diamonds after these 10 are added, so a fresh PlayerData holds 5.
        wallet.AddMoney(10, TypeMoney.Diamond);
        wallet.AddNewCat(new CatItem { Id = 1, Position = new Vector3(1, 2, 0) });
        wallet.AddNewCapsule(new CapsuleItem { Index = 4 });
        progress.AddNewCatInRegion(0);
        progress.GetImprovementData(TypeImprovement.AutoCollectCoins).AddLevel();
        progress.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.DragMerge);
        progress.SetTypeTaskScenarioAsPass(TypeTaskScenario.Tap25Times);
        statistics.MergeCount = 9;
        statistics.IsComicsShown = true;
        statistics.SetChosenPlanetOnSystem(2, 1);
        // An 800 s timer; after the 50 s run while closed, 750 s must remain.
        TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.DoubleCoinsTimer, 800);
        Quit();
        var lastSave = PlayerData.GetTimeOfLastSave;
        Engine.Run(50);
        Start();

        // The stored Data string equals the loaded SaveData serialized again, so nothing is lost
        // in the round trip.
        Assert.Equal(PlayerPrefs.GetString("Data"), JsonUtility.ToJson(SaveController.LoadPrefData<SaveData>("Data")));
        Assert.Equal(lastSave, PlayerData.GetTimeOfLastSave);
        wallet = PlayerData.PlayerResourcesData;
        Assert.Equal((1500d, 15UL, 2f, 4), (wallet.Coins, wallet.Diamonds, wallet.GetCatsInRegion(0).Single().Position.y, wallet.GetCapsulesArray().Single().Index));
        progress = PlayerData.PlayerProgressData;
        Assert.Equal((1, 1), (progress.GetCountOpenedCats(), progress.GetImprovementData(TypeImprovement.AutoCollectCoins).Level));
        Assert.True(progress.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge) && progress.IsTypeTaskScenarioPassed(TypeTaskScenario.Tap25Times));
        statistics = PlayerData.PlayerStatisticData;
        Assert.Equal((9, 1, true, 1), (statistics.MergeCount, statistics.BoughtUpgradeCount, statistics.IsComicsShown, statistics.GetChosenPlanetOnSystem(2)));
        Assert.Equal(750, TimeLeft(TypeTimer.DoubleCoinsTimer), 0.1);
    }

    [Fact]
    public void OldFormatKeysImportCoinsDiamondsAndUpgradesOnce()
    {
        using var data = new TempData();
        // The coins come as two 32-bit halves: low -1 is 4294967295 as unsigned, high 1 adds 2^32,
        // giving 8589934591. The three upgrade keys map in order to improvement types 0, 1 and 2.
        var old = new[] { ("coins_lowBits", -1), ("coins_highBits", 1), ("crystalls", 42), ("upd1lvl", 2), ("upd3lvl", 1), ("upd4lvl", 3) };
        foreach (var (key, value) in old)
        {
            PlayerPrefs.SetInt(key, value);
        }
        PlayerPrefs.Save();
        // The second start must read the same values, so the old keys are imported only once and
        // not added again.
        for (int run = 0; run < 2; run++)
        {
            Start();
            Assert.Equal(8589934591d, PlayerData.PlayerResourcesData.Coins);
            Assert.Equal(42UL, PlayerData.PlayerResourcesData.Diamonds);
            for (int type = 0; type < 3; type++)
            {
                Assert.Equal(old[3 + type].Item2, PlayerData.PlayerProgressData.GetImprovementData((TypeImprovement)type).Level);
            }
            Quit();
        }
    }

    [Fact]
    public void PausedTimerDoesNotAdvanceNorWhileTheGameIsClosed()
    {
        using var data = new TempData();
        Start();
        var time = TimeController.Instance;
        var capsule = time.CreateTimer<TimerObject>(TypeTimer.CreateCapsuleTimer, 100);
        Engine.Run(10);
        // Paused after 10 s with 90 s left; 30 s paused and 30 s closed leave it at 90, and only
        // the 10 s after unpausing bring it to 80.
        capsule.SetPause(true, time.GetCurrentTime());
        Engine.Run(30);
        Assert.Equal(90, TimeLeft(TypeTimer.CreateCapsuleTimer), 0.1);
        Quit();
        Engine.Run(30);
        Start();

        Assert.True(time.GetTimer(TypeTimer.CreateCapsuleTimer).IsPause);
        Assert.Equal(90, TimeLeft(TypeTimer.CreateCapsuleTimer), 0.1);
        time.GetTimer(TypeTimer.CreateCapsuleTimer).SetPause(false, time.GetCurrentTime());
        Engine.Run(10);
        Assert.Equal(80, TimeLeft(TypeTimer.CreateCapsuleTimer), 0.1);
    }
}
