using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Saves and loads objects as JSON in PlayerPrefs.
/// </summary>
public static class GameData
{
    public static void Save<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }

    /// <summary>The object saved under key, or the default when nothing is saved.</summary>
    public static T Load<T>(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key)) : default(T);
    }
}
