/*
 * Builds the HomePage scene. The cross-scene singletons come first, then a camera carrying the
 * music, the effect sounds and a Timer. Next comes the NGUI root with the warning and the
 * HomePageUI, whose buttons and panels are filled in here. The setting, rank, help, festival and
 * quit panels start inactive, and HomePageUI keeps all of them except the quit panel. Last come
 * the uGUI canvas that holds the native-ad gift and an EventSystem. EffectSound and Warning are
 * public so GamePlayScene can build the same objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityUtilities;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The HomePage scene (build index 0): the singletons first, then the camera with its music,
    /// the effect sounds, the NGUI home page with its panels, and the uGUI canvas with the native
    /// ad gift.
    /// </summary>
    public static class HomePageScene
    {
        public static void Build()
        {
            Singletons();

            var camera = Obj("Main Camera", (Transform)null, "MainCamera");
            camera.Add<Camera>();
            // The music player sits on a child of the camera and gets its own AudioSource; each of
            // its three clips is a silent 30-s clip.
            var bgm = Obj("BGM", camera).Add<BGM>();
            bgm.gameObject.Add<AudioSource>();
            bgm.homePageClip = Clip("home", 30);
            bgm.sceneClip = Clip("scene", 30);
            bgm.motoClip = Clip("moto", 30);

            EffectSound();

            // This Timer gets no time label and no game-over UI, unlike GamePlay's.
            Obj("Timer", (Transform)null).Add<Timer>();

            var root = Obj("UI Root", (Transform)null);
            var warning = Warning(root);
            var home = Obj("HomePage", root).Add<HomePageUI>();
            // Kit buttons get sprites named after themselves, so 'MoroGame' and the other names
            // here are also their sprite names.
            home.play = Button(home.gameObject, "Play");
            home.selectScene = Button(home.gameObject, "SelectRoad");
            home.selectMoto = Button(home.gameObject, "SelectMoto");
            home.moreGame = Button(home.gameObject, "MoroGame");
            home.help = Button(home.gameObject, "Help");
            home.rank = Button(home.gameObject, "Rank");
            home.setting = Button(home.gameObject, "Setting");
            home.rateUs = Button(home.gameObject, "RateUs");
            home.gift = Button(home.gameObject, "Gift");
            home.icon = Obj("RecommandSmallBtn", home.gameObject).Add<UITexture>();
            var logo = Sprite(home.gameObject, "Logo", "logo1").gameObject.Add<LogoAnim>();
            logo.count = 3;
            logo.startIndex = 1;
            logo.time = 0.5f;

            // The two pickers get the home page object as well as the root.
            home.selectScenePlane = PickerScenes.SelectScene(root, home.gameObject);
            home.selectMotoPlane = PickerScenes.SelectMoto(root, home.gameObject);
            home.settingPlane = Setting(root);
            home.rankPlane = Rank(root);
            home.helpPlane = Obj("HelpPlane", root, null, false);
            home.helpPlane.Add<HelpUI>();
            Label(home.helpPlane, "Text", "Tilt or steer to change lanes, hold to speed up, pass cars closely for more points.");
            home.festivaPlane = Festival(root, warning);
            // The quit panel is built but not stored on HomePageUI.
            Quit(root);

            var canvas = Obj("cvs_BaseMain", (Transform)null, null, true, typeof(RectTransform));
            canvas.Add<Canvas>();
            canvas.Add<GraphicRaycaster>();
            // HomePageUI gets the canvas transform and the gift's ADFbNativeFull.
            home.cvs_BaseMain = canvas.transform;
            home.Fb_NativeFull = NativeFull(canvas);
            Obj("EventSystem", (Transform)null).Add<EventSystem>();
        }

        /// <summary>The objects that keep themselves across scenes, made before the screens that use them.</summary>
        public static void Singletons()
        {
            // Four plain singletons come first, then the IAP object with its message canvas.
            Obj("BackKeyManager", (Transform)null).Add<BackKeyManager>();
            Obj("TimeManager", (Transform)null).Add<TimeManager>();
            Obj("Initializer", (Transform)null).Add<Initializer>();
            Obj("ADController", (Transform)null).Add<ADController>();

            var iap = Obj("IAPInterface", (Transform)null).Add<IAPInterface>();
            // The message canvas hangs under IAPInterface, with panel, bg, a content text and an
            // OK button that calls iap.OnClick(0).
            var cvs = Obj("cvs_Info", iap.gameObject, null, true, typeof(RectTransform));
            cvs.Add<Canvas>();
            var panel = Obj("panel", cvs, null, true, typeof(RectTransform));
            var bg = Obj("bg", panel, null, true, typeof(RectTransform));
            Text(bg, "content");
            var ok = UButton(bg, "btn_stop", () => iap.OnClick(0));
            Text(ok.gameObject, "Text", "OK");
            // MessagePanel is added to the panel after its children exist.
            panel.Add<MessagePanel>();
        }

        public static EffectSound EffectSound()
        {
            var g = Obj("EffectSound", (Transform)null, "EffectSound");
            var effects = g.Add<EffectSound>();
            // EffectSound gets three AudioSources, all on its own object.
            effects.source = new[] { g.Add<AudioSource>(), g.Add<AudioSource>(), g.Add<AudioSource>() };
            effects.addScore = Clip("addScore", 0.5f);
            effects.crash = Clip("crash", 1.5f);
            effects.effectElement = new[] { Clip("effect1", 2), Clip("effect2", 2), Clip("effect3", 2) };
            return g.GetComponent<EffectSound>();
        }

        public static Wanring Warning(GameObject root)
        {
            // Warning is tagged Warning and shows its text through the child label named Label.
            var g = Obj("Warning", root, "Warning");
            var w = g.Add<Wanring>();
            w.warnimgInfo = Label(g, "Label");
            return w;
        }

        static GameObject Setting(GameObject root)
        {
            var g = Obj("Setting", root, null, false);
            var ui = g.Add<SettingUI>();
            ui.leftBtn = Button(g, "LeftAndRight");
            // The finger hint under the LeftAndRight button starts hidden.
            Sprite(ui.leftBtn, "Finger", "finger", false);
            ui.rightBtn = Button(g, "Grv");
            // The Grv button's rotation tweens to 360 on z over 2 s and loops.
            var spin = ui.rightBtn.Add<TweenRotation>();
            spin.to = new Vector3(0, 0, 360);
            spin.duration = 2f;
            spin.style = UITweener.Style.Loop;
            ui.soundBtn = Button(g, "Sound", "pause_btn_sound_open");
            ui.vibrateBtn = Button(g, "Vibrate", "pause_btn_shake_on");
            ui.visualAngleBtn = Button(g, "VisualAngle", "sitting_btn_video_normal");
            ui.closeBtn = Button(g, "Close");
            return g;
        }

        static GameObject Rank(GameObject root)
        {
            var g = Obj("Rank", root, null, false);
            var ui = g.Add<RankUI>();
            ui.loading = Label(g, "Loading", "Loading...").gameObject;
            ui.rankItem = Obj("RankItem", g);
            // Ten rows, Row1 to Row10, go under RankItem, each with rank, name and score labels.
            ui.rankUI = Enumerable.Range(1, 10).Select(i =>
            {
                var row = Obj("Row" + i, ui.rankItem);
                Label(row, "Rank");
                Label(row, "Name");
                Label(row, "Score");
                return row;
            }).ToArray();
            ui.closeBtn = Button(g, "Close");
            return g;
        }

        static GameObject Festival(GameObject root, Wanring warning)
        {
            var g = Obj("Festival", root, null, false);
            var ui = g.Add<FestivalUI>();
            ui.tips = warning;
            Label(g, "Title", "Merry Christmas! A gift of 3000 coins for you.");
            // This Kit.Button overload wires the button's NGUI onClick to FestivalUI's GetReward
            // method.
            Button(g, "GetReward", ui, "GetReward");
            return g;
        }

        static void Quit(GameObject root)
        {
            var g = Obj("Quit", root, null, false);
            var ui = g.Add<QuitUI>();
            ui.recommandBig = Obj("RecommandBig", g).Add<UITexture>();
            ui.recommandBtn = Button(g, "RecommandBiglBtn");
            ui.tryBtn = Button(g, "Try");
            ui.cancelBtn = Button(g, "Cancel");
            ui.exitBtn = Button(g, "Exit");
        }

        /// <summary>The native-ad gift panel (uGUI), kept off-screen until the Gift button shows it.</summary>
        static ADFbNativeFull NativeFull(GameObject canvas)
        {
            var g = Obj("NativeFull", canvas, null, true, typeof(RectTransform));
            var native = g.Add<ADFbNative>();
            var full = g.Add<ADFbNativeFull>();
            // The gift uses the Home request type, while the game-over banner uses Finish.
            native.RequestType = NativeRequestType.Home;
            var bg = Obj("bg", g, null, true, typeof(RectTransform));
            var body = Obj("adbody", bg, null, true, typeof(RectTransform));
            Text(body, "noadshow");
            native.adImage = Obj("adImage", body, null, true, typeof(RectTransform)).Add<Image>();
            native.title = Text(body, "title", "", false);
            native.socialContext = Text(body, "socialContext", "", false);
            // The cover and icon images start inactive, while the main ad image starts active.
            native.coverImage = Obj("cover", body, null, false, typeof(RectTransform)).Add<Image>();
            native.iconImage = Obj("icon", body, null, false, typeof(RectTransform)).Add<Image>();
            native.callToActionButton = UButton(body, "btn", null);
            native.callToAction = Text(native.callToActionButton.gameObject, "Text");
            var reward = Obj("reward", bg, null, true, typeof(RectTransform));
            Text(reward, "count");
            // Both close buttons call full.OnClick(0).
            UButton(bg, "btn_close", () => full.OnClick(0));
            UButton(bg, "btn_close_small", () => full.OnClick(0));
            // The native ad's target is its own object.
            native.TargetGameObject = g;
            return full;
        }
    }
}
