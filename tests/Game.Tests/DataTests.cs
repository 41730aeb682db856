using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Dordevel;
using UnityEngine;
using Xunit;

/// <summary>The catalogues' rules that the game's code rests on.</summary>
public class DataTests
{
    /// <summary>The keys the code passes to string.Format, by the number of values it fills in (found by grep).</summary>
    private static readonly string[] FormatKeys =
    {
        "lockedupgcaptain unlockedufoupgdesc lockedufoupgdesc lockedupg lockedupgtitleHigherChance higherChanceupgdesc",
        "produce purchased universe_level ufolvlcongrats catstronautlvlcongrats UpgProgressCreateRocketTimeMax UpgProgressKittyBankTimeMax "
            + "UpgProgressCreateNewKittyLvlMax UpgProgressMagnetUseTimeMax",
        "kittybankcongrats rocketassemblycongrats catslaboratorylvlcongrats UpgProgressCreateRocketTime UpgProgressKittyBankTime "
            + "UpgProgressCreateNewKittyLvl UpgProgressMagnetUseTime"
    };

    /// <summary>
    /// The path is fixed at compile time from where this file sits, so src is two folders above
    /// this file's folder on the machine that built it.
    /// </summary>
    private static string SourceFolder([CallerFilePath] string file = "")
    {
        return Path.Combine(Path.GetDirectoryName(file), "..", "..", "src");
    }

    [Fact]
    public void CatsSitSixToARegionAndCat24IsTheLast()
    {
        var cats = CatsAndUniversesDB.GetAllCatInfos(0);
        for (int id = 0; id < cats.Length; id++)
        {
            // Integer division puts six cats in each region: cats 0-5 are region 0, and cat 13 is
            // region 2.
            Assert.Equal(id / 6, cats[id].IdRegion);
        }
        Assert.True(CatsAndUniversesDB.IsLastCatInUniverse(0, CatsAndUniversesDB.GetCatInfo(0, 24)));
        Assert.Equal(5, CatsAndUniversesDB.GetPlanetSystemInfo(0).Count(system => system.Planets.Length == 3));
    }

    [Fact]
    public void UpgradeLevelsAgreeWithTheCodeAndEndWithNoNextLevel()
    {
        var values = new Dictionary<TypeImprovement, Func<int, float>>
        {
            { TypeImprovement.CreatingCapsuleTime, level => 10 - level },
            { TypeImprovement.AutoCollectCoins, level => (120 + 30 * level) / 10f },
            { TypeImprovement.StartCatLevel, level => level },
            { TypeImprovement.UseMagnetTime, level => 9 - level },
        };
        var all = Enum.GetValues(typeof(TypeImprovement)).Cast<TypeImprovement>().ToList();
        // ImprovementsDB reads this shared PlayerData, so it is set first. Money and diamonds are
        // high enough that only a missing next level can end the buying.
        PlayerData.PlayerStatisticData = new PlayerStatisticDataWrapper(new PlayerStatisticData());
        PlayerData.PlayerProgressData = new PlayerProgressDataWrapper(new PlayerProgressData { OpenedUpgradeShopElements = all });
        PlayerData.PlayerResourcesData = new PlayerResourcesDataWrapper(new PlayerResourcesData { Money = 1e15, Diamonds = 1000000 });
        foreach (TypeImprovement type in all)
        {
            var data = PlayerData.PlayerProgressData.GetImprovementData(type);
            // Each level is bought until no next level exists, and money must still find something
            // to buy while one does.
            for (; ImprovementsDB.GetImprovementLevelInfo(type, data.Level + 1) != null; data.AddLevel())
            {
                Assert.True(ImprovementsDB.IsEnoughMoneyForBuySomething());
            }
            Assert.InRange(data.Level, 1, 9);
            // Level 0 is checked too. AutoCollectCoins at level 2 should be (120 + 60) / 10 = 18.
            for (int level = 0; level <= data.Level && values.ContainsKey(type); level++)
            {
                Assert.Equal(values[type](level), ImprovementsDB.GetImprovementLevelInfo(type, level).Value);
            }
        }
        // Once every upgrade is at its last level, nothing is left to buy.
        Assert.False(ImprovementsDB.IsEnoughMoneyForBuySomething());
    }

    [Fact]
    public void EveryTextKeyOfTheCodeIsInTheTableWithThePlaceholdersItsCallerFills()
    {
        var keys = Directory.GetFiles(SourceFolder(), "*.cs", SearchOption.AllDirectories).SelectMany(File.ReadLines)
            .Where(line => !line.TrimStart().StartsWith("//") && Regex.IsMatch(line, @"Translate|localized|OpenNoGoodsInformation|SetNotification\(|translatedText ="))
            .SelectMany(line => Regex.Matches(line, @"""(\w+)""(?!\s*\+)").Select(m => m.Groups[1].Value)).ToList();
        // Without this check, a scan that found nothing would pass the Except below.
        Assert.Contains("notification_text3", keys);
        keys.AddRange(Enumerable.Range(1, 19).Select(i => "great" + i));
        keys.AddRange(CatsAndUniversesDB.GetAllCatInfos(0).SelectMany(cat => new[] { cat.Name, cat.Description, cat.ChangedName, cat.ChangedDescription }));
        keys.AddRange(CatsAndUniversesDB.GetPlanetSystemInfo(0).SelectMany(system => system.Planets).SelectMany(planet => new[] { planet.Name, planet.Description }));
        // Skip(1) drops the enum's first name.
        var taskTexts = Enum.GetNames(typeof(TypeTaskScenario)).Skip(1).Select(task => "task_" + task.ToLower() + "_text").ToList();
        keys.AddRange(taskTexts.Concat(taskTexts.Select(key => key.Replace("_text", "_header"))));

        // A table line's key is the text before its first '='.
        Assert.Empty(keys.Except(Resources.Load<LocalizationTable>("Texts/English").Lines.Select(line => line.Split('=')[0])));
        Assert.Equal("no_such_key", Localizator.Translate("no_such_key"));
        Assert.All(taskTexts, key => Assert.Contains("{0}", Localizator.Translate(key)));
        for (int count = 0; count < FormatKeys.Length; count++)
        {
            foreach (string text in FormatKeys[count].Split(' ').Select(Localizator.Translate))
            {
                Assert.All(Enumerable.Range(0, count), i => Assert.Contains("{" + i + "}", text));
                // This throws FormatException when the text uses a placeholder index of count or
                // more.
                string.Format(text, new object[count]);
            }
        }
    }

    [Fact]
    public void FormatPriceGroupsThousandsAndCutsBigAmountsToThreeDigitsWithASuffix()
    {
        Assert.Equal("12,345", GameHelper.FormatPrice(12345));
        Assert.Equal("1.23M", 1234567f.FormatPrice());
        Assert.Equal("1.23K", 1234.0.FormatPrice(true));
        // The cases cut rather than round: 999999.9 gives 999,999 and 999999999 gives 999M.
        var cases = new[] { (0.4, "0"), (999999.9, "999,999"), (12345678, "12.3M"), (999999999, "999M"), (4.56e12, "4.56T"), (1.5e18, "1.5Qi") };
        Assert.All(cases, c => Assert.Equal(c.Item2, c.Item1.FormatPrice()));
    }
}
