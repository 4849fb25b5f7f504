using UnityEngine;

/// <summary>
/// Static pass-through to PlayerPrefs. Overloads without a default return PlayerPrefs' own default
/// when the key is missing. Writes reach disk only on PlayerPrefs.Save or a normal quit.
/// </summary>
public class CustomPlayerPrefs
{
    public CustomPlayerPrefs()
    {
    }

    public static void SetInt(string key, int i)
    {
        PlayerPrefs.SetInt(key, i);
    }

    public static int GetInt(string key, int i)
    {
        return PlayerPrefs.GetInt(key, i);
    }
    
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetFloat(string key, float f)
    {
        PlayerPrefs.SetFloat(key, f);
    }

    public static float GetFloat(string key, float f)
    {
        return PlayerPrefs.GetFloat(key, f);
    }
    
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetString(string key, string s)
    {
        PlayerPrefs.SetString(key, s);
    }

    public static string GetString(string key, string s)
    {
        return PlayerPrefs.GetString(key, s);
    }
    
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string s)
    {
        PlayerPrefs.DeleteKey(s);
    }
}
