// Stand-in for the Unity engine's services (UnityEngine): Time on the simulated clock, Input set
// by the host, Debug into the host's log, Application, Screen, Handheld, PlayerPrefs kept in a file
// under persistentDataPath, and Resources.Load for text files shipped beside the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Time
    {
        static float frameTime, frameDelta, fixedTimeValue, realtime, scale = 1f;
        static bool inFixed;

        public static float time => inFixed ? fixedTimeValue : frameTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => realtime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0) throw new ArgumentException("Time.timeScale is out of range.");
                scale = value;
            }
        }

        internal static void Reset()
        {
            frameTime = frameDelta = fixedTimeValue = realtime = 0;
            unscaledDeltaTime = 0;
            scale = 1f;
            frameCount = 0;
            inFixed = false;
        }

        internal static void BeginFrame(float step)
        {
            unscaledDeltaTime = step;
            realtime += step;
            frameDelta = step * scale;
            frameTime += frameDelta;
            frameCount++;
        }

        /// <summary>True while a fixed step is due; moves the fixed clock on by one step.</summary>
        internal static bool NextFixed()
        {
            if (fixedTimeValue + fixedDeltaTime > frameTime + 1e-5f) return false;
            fixedTimeValue += fixedDeltaTime;
            return true;
        }

        internal static void BeginFixed() => inFixed = true;
        internal static void EndFixed() => inFixed = false;
    }

    public static partial class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        static bool mouseHeld, mouseWasHeld, mouseDown, mouseUp;

        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => mouseHeld ? 1 : 0;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// GetKeyUp is true on the same frame as GetKeyDown for a key queued by PressKey, unlike
        /// Unity, where it is true only on the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// GetKey here is true for one frame only, since EndFrame clears the set, while Unity keeps
        /// it true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// Only button 0 is tracked and any other button always gives false, unlike Unity, which
        /// reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // ---- host side ----

        /// <summary>Presses and releases the key over the next frame.</summary>
        public static void PressKey(KeyCode key) => queued.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMouse(bool held) => mouseHeld = held;
        public static void SetAcceleration(Vector3 value) => acceleration = value;

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            queued.Clear();
            mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
            acceleration = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            pressed.UnionWith(queued);
            queued.Clear();
            mouseDown = mouseHeld && !mouseWasHeld;
            mouseUp = !mouseHeld && mouseWasHeld;
            mouseWasHeld = mouseHeld;
        }

        internal static void EndFrame() => pressed.Clear();
    }

    public enum KeyCode { None, Escape, F12, LeftControl, LeftAlt, Menu, Mouse3 }

    public static partial class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Log("Warning: " + message);
        public static void LogError(object message) => Engine.Log("Error: " + message);
        public static void LogException(Exception exception) => Engine.Log("Exception: " + exception);
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 18, WSAPlayerX86 = 19,
        WSAPlayerX64 = 20, WSAPlayerARM = 21
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static partial class Application
    {
        /// <summary>
        /// The platform is fixed at LinuxPlayer on any machine, where Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; private set; } = DefaultDataPath();
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by the host's network command.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "iv") return SystemLanguage.English;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                var english = culture.EnglishName.Split(' ')[0];
                return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// OpenURL only writes the URL to the host's log, where Unity opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("OpenURL " + url);

        public static void Quit()
        {
            Engine.Log("Application.Quit");
            Engine.RequestQuit();
        }

        /// <summary>The data folder: the setting GAME_DATA_PATH, else a folder of this machine's user.</summary>
        static string DefaultDataPath() =>
            Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "moto-traffic");

        internal static void Reset(string dataPath)
        {
            persistentDataPath = dataPath ?? DefaultDataPath();
            Directory.CreateDirectory(persistentDataPath);
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Handheld
    {
        /// <summary>
        /// Vibrate only logs, where Unity vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate() => Engine.Log("Handheld.Vibrate");
    }

    /// <summary>Keys and values kept in playerprefs.txt under persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s) => s.Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        internal static void Reset() => values = null;

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            // Every SetString rewrites the whole file, while Unity keeps changes in memory until
            // Save or the application quits.
            Save();
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    /// <summary>Loads text files shipped in the Resources folder beside the game's assembly.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            // Only types a TextAsset can be assigned to are loaded; any other type gives null
            // here, where Unity loads every asset type.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            var dir = Path.GetDirectoryName(Path.Combine(folder, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
