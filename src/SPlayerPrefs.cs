using UnityEngine;

/// <summary>
/// The game's "secure" prefs. Values are kept plain in PlayerPrefs under the same keys; a bool is
/// stored as the int 1 or 0.
/// </summary>
public static class SPlayerPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static bool GetBool(string key)
    {
        // Any stored int other than 1 reads as false. So does a missing key, because GetInt then
        // returns 0.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key)
    {
        // A missing key gives PlayerPrefs' default, not an error.
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Writes the prefs to disk now, rather than waiting for Unity to save on quit.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
