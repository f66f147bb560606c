/*
 * Runs the game from typed commands. Start resets Engine with the data path, registers the three
 * scenes by name and build index, and loads the scene registered at index 0. Execute splits each
 * line into words, steps one frame first if none has run, and dispatches on the first word. click
 * and type run inside an Engine.Step callback, and key presses then steps once; the other input
 * commands only change Input or Application state, which a later step or run will see. Show walks
 * the loaded scenes and uses Describe to list each object that has visible parts. Every answer
 * goes through the replaceable Print delegate.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Unity player's part: registers the scenes, loads scene 0 and runs the typed commands
    /// (see README) against the running game.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Program prints this at start, and Execute prints it for any unknown command word or any
        /// argument it cannot parse.
        /// </summary>
        public const string Usage =
            "commands: show | click PATH | type PATH TEXT | key NAME | axis NAME VALUE | mouse 1|0 | " +
            "joystick X Y | joystick end | tilt X | network on|off | ad close | run SECONDS | quit";

        /// <summary>Where command answers go (log lines go through Engine.Output).</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Starts the game with its data under dataPath (null: the GAME_DATA_PATH setting or the default folder).</summary>
        public static void Start(string dataPath = null)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Engine.Reset(dataPath);
            Engine.RegisterScene("HomePage", 0, HomePageScene.Build);
            Engine.RegisterScene("GamePlay", 1, GamePlayScene.Build);
            Engine.RegisterScene("Shop", 2, PickerScenes.Shop);
            // Loads by the name registered for index 0, so the start scene is whichever Build is
            // registered there, HomePage here.
            Engine.LoadScene(Engine.SceneName(0));
        }

        /// <summary>Runs one typed command; false once the program should end.</summary>
        public static bool Execute(string line)
        {
            // Splitting drops empty entries, so runs of spaces act as one separator; a blank or
            // all-space line has no words and keeps the loop going.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            // The player runs its first frame (every Start) before any input can come.
            if (Time.frameCount == 0) Engine.Step();
            // rest keeps everything after the command word with its inner spacing, which click and
            // type need because paths contain spaces: 'click UI Root/HomePage/Play' gives 'UI
            // Root/HomePage/Play'.
            var rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "show":
                        Print(Show());
                        break;
                    case "click":
                        // click and type act inside Engine.Step, while axis, mouse, joystick, tilt
                        // and network only change state that a later step or run will see.
                        Engine.Step(() => Click(rest));
                        break;
                    case "type":
                        Engine.Step(() => Type(rest));
                        break;
                    case "key":
                        // ignoreCase lets 'space' match KeyCode.Space; an unknown name throws
                        // ArgumentException and a missing one IndexOutOfRangeException, and both
                        // are caught below.
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        Engine.Step();
                        break;
                    case "axis":
                        Input.SetAxis(words[1], Number(words[2]));
                        break;
                    case "mouse":
                        // Any word but '1' releases the button.
                        Input.SetMouse(words[1] == "1");
                        break;
                    case "joystick":
                        Joystick(words);
                        break;
                    case "tilt":
                        Input.SetAcceleration(new Vector3(Number(words[1]), 0, 0));
                        break;
                    case "ad":
                        // Any word after 'ad' other than 'close' does nothing and prints nothing.
                        if (words[1] == "close") GoogleMobileAds.Api.InterstitialAd.CloseOpenAd();
                        break;
                    case "network":
                        // Only 'off' makes the network unreachable; 'on' or any other word gives
                        // local-area reachability.
                        Application.internetReachability = words[1] == "off"
                            ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "run":
                        Engine.Run(Number(words[1]));
                        break;
                    case "quit":
                        // quit ends at once, without reaching the QuitRequested check at the end.
                        return false;
                    default:
                        Print(Usage);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Missing words, unparsable numbers and unknown key names print the usage and keep
                // the program running; any other exception leaves Execute.
                Print(Usage);
            }
            // The game can also end the loop itself: once Engine.QuitRequested is set, the command
            // that sees it returns false.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// InvariantCulture makes '.' the decimal point on any machine, so '0.5' reads as a half.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static GameObject Active(string path)
        {
            var g = Engine.FindPath(path);
            // activeInHierarchy is false when the object or any parent is inactive, so objects on
            // hidden panels count as absent.
            if (g == null || !g.activeInHierarchy)
            {
                Print("no active object at " + path);
                return null;
            }
            return g;
        }

        /// <summary>A tap, inside a frame: NGUI's OnClick (not while its UIButton is disabled), or the uGUI button's onClick.</summary>
        static void Click(string path)
        {
            var g = Active(path);
            if (g == null) return;
            // The uGUI Button is checked first, so an object that had both kinds of button would
            // take this branch.
            var button = g.GetComponent<Button>();
            if (button != null)
            {
                // The object becomes the EventSystem's selection before onClick runs, so handlers
                // see it selected; with no EventSystem the ?. skips this step and the click still
                // fires.
                EventSystem.current?.SetSelectedGameObject(g);
                button.onClick.Invoke();
            }
            else if (g.GetComponent<UIButton>() is UIButton ngui && !ngui.isEnabled)
            {
                Print(path + " is disabled");
                return;
            }
            else
            {
                // SendMessage reaches OnClick on every component of the object;
                // DontRequireReceiver keeps an object with no handler from logging an error.
                g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }

        static void Type(string rest)
        {
            // The input is found when its path followed by a space is a prefix of rest, and the
            // text is whatever follows. For an input at 'UI Root/Name/Input', the command text 'UI
            // Root/Name/Input Bob' sets the value 'Bob'. When several paths match, the first in
            // LiveObjectsWith order wins.
            var input = Engine.LiveObjectsWith<UIInput>().FirstOrDefault(i => rest.StartsWith(Engine.PathOf(i.gameObject) + " "));
            if (input == null || !input.gameObject.activeInHierarchy)
            {
                Print("no active input at the start of: " + rest);
                return;
            }
            input.value = rest.Substring(Engine.PathOf(input.gameObject).Length + 1);
            // Submit runs after the value is set, so the input's submit handling sees the new
            // text.
            input.Submit();
        }

        static void Joystick(string[] words)
        {
            // The stick is looked up by the name Move, the name GamePlayScene's HUD gives it.
            var stick = Engine.LiveObjectsWith<EasyJoystick>().FirstOrDefault(j => j.name == "Move");
            if (stick == null)
            {
                Print("no joystick named Move");
                return;
            }
            // 'end' releases the stick; otherwise X and Y are both needed, and a missing Y prints
            // the usage.
            if (words[1] == "end") stick.Release();
            else stick.Hold(new Vector2(Number(words[1]), Number(words[2])));
        }

        /// <summary>The loaded scenes, each active object that shows something, then the clocks.</summary>
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (var scene in Engine.LoadedSceneList())
            {
                text.AppendLine("scene " + scene.name + " (" + scene.buildIndex + ")");
                // GetComponentsInChildren without includeInactive leaves out inactive objects and
                // their children, so hidden panels are not listed.
                foreach (var g in scene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject))
                {
                    var shown = Describe(g);
                    // Each of Describe's parts begins with a space, so a default Kit button gives
                    // a line like '  UI Root/HomePage/Play: sprite Play button'.
                    if (shown.Length > 0) text.AppendLine("  " + Engine.PathOf(g) + ":" + shown);
                }
            }
            // The clocks close the text without a trailing newline, for example 'timeScale 1 time
            // 12.35'.
            text.Append(string.Format(CultureInfo.InvariantCulture, "timeScale {0} time {1:F2}", Time.timeScale, Time.time));
            return text.ToString();
        }

        static string Describe(GameObject g)
        {
            var parts = new StringBuilder();
            // Components are described in the order they were added, and a component that matches
            // several cases is described only by the first.
            foreach (var c in g.GetComponents<Component>())
            {
                switch (c)
                {
                    case UIInput input: parts.Append(" input '" + input.value + "'"); break;
                    case UILabel label: parts.Append(" label '" + label.text + "'"); break;
                    case UISprite sprite: parts.Append(" sprite " + sprite.spriteName); break;
                    // A texture slot with nothing assigned shows as 'none' rather than failing on
                    // a null name.
                    case UITexture texture: parts.Append(" texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none")); break;
                    case UIProgressBar bar: parts.Append(string.Format(CultureInfo.InvariantCulture, " bar {0:F2}", bar.value)); break;
                    case UIButton button: parts.Append(button.isEnabled ? " button" : " button (disabled)"); break;
                    case Text t: parts.Append(" text '" + t.text + "'"); break;
                    // Images without a sprite add nothing, so a uGUI Image on its own does not get
                    // its object listed.
                    case Image image when image.sprite != null: parts.Append(" image " + image.sprite.name); break;
                    case Button _: parts.Append(" ubutton"); break;
                }
            }
            return parts.ToString();
        }
    }
}
