/*
 * Reads and writes values through SPlayerPrefs and stores whole objects as JSON strings under a
 * key. A separate "IsJson" flag records which encoding the stored save uses: loading decodes
 * base64 BinaryFormatter data until the first SavePrefData sets that flag. The typed getters fall
 * back to a default when the key is missing, and the setters call SPlayerPrefs.Save right away.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using System;
using System.Security.Cryptography;
using System.Text;

public static class SaveController
{
    private const string saveKeyJson = "IsJson";

    public static bool HasSaveGame(string prefKey)
    {
        return SPlayerPrefs.HasKey(prefKey);
    }

    public static bool SavePrefData<T>(string prefKey, T serializableObject)
    {
        bool result = false;
        string save = string.Empty;

        // The flag is set before the write, so every later LoadPrefData treats the stored string
        // as JSON.
        if (!SPlayerPrefs.GetBool(saveKeyJson))
        {
            SPlayerPrefs.SetBool(saveKeyJson, true);
        }

        save = JsonUtility.ToJson(serializableObject);

        try
        {
            SPlayerPrefs.SetString(prefKey, save);
            result = true;
        }
        catch (PlayerPrefsException)
        {
            result = false;
        }

        return result;
    }

    public static T LoadPrefData<T>(string prefKey)
    {
        string data = string.Empty;
        T returningData;

        // A missing key yields default(T), which is null for class types.
        if (!HasSaveGame(prefKey))
        {
            return default(T);
        }

        data = SPlayerPrefs.GetString(prefKey);

        if (SPlayerPrefs.GetBool(saveKeyJson))
        {
            returningData = JsonUtility.FromJson<T>(data);
        }
        else
        {
            
            // Reached only while the flag is unset. The string must be base64 of a BinaryFormatter
            // stream, or the conversion or deserialization throws.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                returningData = (T)binaryFormatter.Deserialize(stream);
            }
            Debug.Log("try!");

        }

        return returningData;
    }

    public static void DeleteSaveGame()
    {
        SPlayerPrefs.DeleteKey(Constants.PrefsSaveKey);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetBool(key) : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        SPlayerPrefs.SetBool(key, value);
        SPlayerPrefs.Save();
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetFloat(key) : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        SPlayerPrefs.SetFloat(key, value);
        SPlayerPrefs.Save();
    }

    public static int GetInt(string key, int defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetInt(key) : defaultValue;
    }

    public static void SetInt(string key, int value = 0)
    {
        SPlayerPrefs.SetInt(key, value);
        SPlayerPrefs.Save();
    }

    public static string GetString(string key, string defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetString(key) : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        SPlayerPrefs.SetString(key, value);
        SPlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike the setters, deleting does not call SPlayerPrefs.Save.
    /// </summary>
    public static void DeleteKey(string key)
    {
        SPlayerPrefs.DeleteKey(key);
    }

    public static bool HasKey(string key)
    {
        return SPlayerPrefs.HasKey(key);
    }

    public static void DeleteAll()
    {
        SPlayerPrefs.DeleteAll();
    }
}
