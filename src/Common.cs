using UnityEngine;

/// <summary>
/// Game state shared by every screen of both versions, kept in statics so it survives scene loads.
/// </summary>
public static class Common
{
    public static int currentMoto = 0;
    public static int gameRoad = 0;
    public static bool isSound = true;
    public static bool isVibrat = true;
    public static bool isJoystick = false;
    public static bool gameVisualAngle = false;
    public static bool isMph = true;
    public static bool isSetting = false;
    public static bool isPause = false;
    public static bool isCrash = false;
    public static bool isGameOver = false;
    public static bool isControl = false;
    public static bool isN2o = false;
    public static int gameLevel = 1;
    public static bool isReward = false;
    /// <summary>Seconds left until the video reward is ready again.</summary>
    public static float rewardTime = 60f;
    public static bool isFestival = false;
    public static bool isBounsGet = false;
    public static int bounsValue = 0;
    public static bool isShowAD = false;
    public static int showADTimes = 0;
    public static Texture icon;
    public static Texture bigIcon;
    public static string recommandUrl;
    /// <summary>Seconds between two swaps of the home page's recommended icon.</summary>
    public static float maxChangeTime = 20f;
    /// <summary>Names given to the ranking's rivals.</summary>
    public static string[] NAME = { "Jack", "Lucy", "Tom", "Emma", "Leo", "Mia", "Max", "Anna", "Sam", "Kate", "Ben", "Zoe" };
    public static string VersionName;
    public static string VersionCode;
    public static string Country;
    public static string Language;

    // The older version's state.
    public static int currentMotor = 0;
    public static bool isMusic = true;
    public static int highScore = 0;
    /// <summary>Distance ridden in total; playTime / 3600 gives miles.</summary>
    public static float playTime = 0f;
    public static string currentUser = string.Empty;
    public static int runTime = 0;
    public static bool isRate = false;
    public static bool gameIsStart = false;
    public static int rePlayBtnCount = 0;
    public static string lastRunTime = string.Empty;

    /// <summary>Lets the device lock its screen as usual (menus, pause).</summary>
    public static void lockScreen()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>Keeps the screen on while racing.</summary>
    public static void unlockScreen()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
