/*
 * Reads and writes the chosen bike and street and the on/off switches in PlayerPrefs under fixed
 * keys. The two indexes read as 0 when unset. Each switch getter parses its stored string with
 * bool.Parse and falls back to its own default when the key is missing.
 */
using UnityEngine;

/// <summary>
/// The player's choices and switches, kept in PlayerPrefs; the switches are stored as bool strings.
/// </summary>
public static class GameStatus
{
    public static int GetCurrentMoto()
    {
        return PlayerPrefs.GetInt("CurrentMoto", 0);
    }

    public static void SetCurrentMoto(int moto)
    {
        PlayerPrefs.SetInt("CurrentMoto", moto);
    }

    public static int GetCurrentScene()
    {
        return PlayerPrefs.GetInt("CurrentScene", 0);
    }

    public static void SetCurrentScene(int scene)
    {
        PlayerPrefs.SetInt("CurrentScene", scene);
    }

    public static bool GetSoundStatus() { return GetBool("Sound", true); }
    /// <summary>
    /// Setters store the string as given, and the getter must parse it back, so it has to be "True"
    /// or "False" in any case (true.ToString() works), or the getter throws a FormatException.
    /// </summary>
    public static void SetSoundStatus(string status) { PlayerPrefs.SetString("Sound", status); }

    public static bool GetVibrateStatus() { return GetBool("Vibrate", true); }
    public static void SetVibrateStatus(string status) { PlayerPrefs.SetString("Vibrate", status); }

    public static bool GetJoystickStatus() { return GetBool("Joystick", false); }
    public static void SetJoystickStatus(string status) { PlayerPrefs.SetString("Joystick", status); }

    public static bool GetVisualAngleStatus() { return GetBool("VisualAngle", false); }
    public static void SetVisualAngleStatus(string status) { PlayerPrefs.SetString("VisualAngle", status); }

    /// <summary>False until the festival gift has been claimed.</summary>
    public static bool GetFestivalStatus() { return GetBool("Festival", false); }
    public static void SetFestivalStatus(string status) { PlayerPrefs.SetString("Festival", status); }

    /// <summary>True when the video reward is ready.</summary>
    public static bool GetRewardStatus() { return GetBool("Reward", false); }
    public static void SetRewardStatus(string status) { PlayerPrefs.SetString("Reward", status); }

    private static bool GetBool(string key, bool defaultValue)
    {
        // defaultValue.ToString() gives "True" or "False", which bool.Parse reads back, so an
        // unset key yields the default.
        return bool.Parse(PlayerPrefs.GetString(key, defaultValue.ToString()));
    }
}
