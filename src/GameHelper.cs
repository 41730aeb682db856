using System;
using System.Globalization;
using UnityEngine;

public static class GameHelper
{
    private static readonly string[] suffixes = { "", "K", "M", "B", "T", "Qa", "Qi" };

    public static string FormatPrice(this float value, bool shortForm = false)
    {
        return FormatPrice((double)value, shortForm);
    }

    /// <summary>
    /// Whole amounts grouped by thousands ("12,345"). From a million on, or from a thousand on with
    /// shortForm (for narrow labels), three digits cut down with a suffix: 1,234,567 gives "1.23M".
    /// </summary>
    public static string FormatPrice(this double value, bool shortForm = false)
    {
        value = Math.Floor(value);

        if (value < (shortForm ? 1e3 : 1e6))
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        int suffix = 0;

        while (value >= 1000 && suffix < suffixes.Length - 1)
        {
            value /= 1000;
            suffix++;
        }

        // The small epsilon keeps 1.23 stored as 1.2299999... from being cut to 1.22.
        double scale = value < 10 ? 100 : value < 100 ? 10 : 1;
        value = Math.Floor(value * scale + 1e-9) / scale;

        return value.ToString("0.##", CultureInfo.InvariantCulture) + suffixes[suffix];
    }

    public static string GetTimeStringLikeTimer(int hours, int minutes, int seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    /// <summary>
    /// The share of the universe's cats that are opened, 0 to 1.
    /// </summary>
    public static float GetFakeAmountProgressOpenedCat()
    {
        int countCats = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse);

        return Mathf.Clamp01(PlayerData.PlayerProgressData.GetCountOpenedCats() / (float)countCats);
    }
}
