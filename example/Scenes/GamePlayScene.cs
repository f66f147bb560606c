/*
 * Builds the GamePlay scene in an order that follows how its objects depend on each other. It
 * starts with the lights and effects, then five bike prefabs for MotoInit, five road prefabs and
 * three skies for RoadHandler, four car prefabs for CarControl and the speed-strip prefab for
 * ObstructControl. Then it builds the NGUI root with the warning, tips and HUD, and gives the
 * Timer the HUD's reward label and the game-over UI. Last comes a uGUI canvas whose banner targets
 * the game-over panel the HUD set up. Prefabs go through Engine.Prefab. The road and car arrays
 * are indexed by road number and car size, so their lengths must match the ranges that read them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The GamePlay scene (build index 1): the bike, road, car and speed-strip prefabs, the
    /// managers that use them, the lights, and the HUD with its pause and game-over panels.
    /// </summary>
    public static class GamePlayScene
    {
        /// <summary>Segment length of each road (RoadHandler's offsets) and its segment count.</summary>
        static readonly int[] offsets = { 576, 640, 640, 640, 640 };
        /// <summary>
        /// Road 0 has three 576-long segments, and roads 1 to 4 have six or five 640-long ones;
        /// each array needs an entry for each of the five roads Build makes.
        /// </summary>
        static readonly int[] segments = { 3, 6, 5, 5, 5 };
        /// <summary>
        /// Length of each car size, read as carLengths[size - 1]: the size-3 car is 7 long.
        /// </summary>
        static readonly float[] carLengths = { 2f, 3f, 7f, 2.5f };

        public static void Build()
        {
            // The (Transform)null cast picks one of Kit's two Obj overloads; a bare null would fit
            // both and not compile.
            var sun = Obj("Sun", (Transform)null);
            sun.Add<Light>();
            sun.Add<SunShineControl>();
            Obj("SunTarget", (Transform)null).Add<LockVector>();
            Obj("SpeedUpWind", (Transform)null, "SpeedUpWind").Add<ParticleSystem>();

            // The same helper builds HomePage's effect sounds, and this scene gets its own object
            // from it.
            HomePageScene.EffectSound();

            var init = Obj("MotoInit", (Transform)null).Add<MotoInit>();
            // Bike receives the indices 0 to 4, which set each bike's gear forces.
            init.moto = Enumerable.Range(0, 5).Select(Bike).ToArray();

            var roads = Obj("RoadManger", (Transform)null, "RoadManger").Add<RoadHandler>();
            var roadPrefabs = Enumerable.Range(0, 5).Select(Road).ToArray();
            roads.road1 = roadPrefabs[0];
            roads.road2 = roadPrefabs[1];
            roads.road3 = roadPrefabs[2];
            roads.road4 = roadPrefabs[3];
            roads.road5 = roadPrefabs[4];
            // The skies are blank 1x1 textures, each named after its sky.
            roads.skyBox = new[] { Texture("sky_day"), Texture("sky_jungle"), Texture("sky_airport") };

            Cars();

            var obstruct = Obj("ObstructControl", (Transform)null).Add<ObstructControl>();
            obstruct.speedLine = SpeedLine();

            var root = Obj("UI Root", (Transform)null);
            var warning = HomePageScene.Warning(root);
            Tips(root);
            // Hud also returns the game-over UI and the reward label through out parameters, so it
            // must run before the Timer is wired below.
            var play = Hud(root, warning, out var gameOver, out var rewardTime);
            var timer = Obj("Timer", (Transform)null).Add<Timer>();
            timer.timeText = rewardTime;
            timer.gameOverUI = gameOver;

            var canvas = Obj("Canvas", (Transform)null, null, true, typeof(RectTransform));
            canvas.Add<Canvas>();
            // GameOverPanel.Build sets play.gameOverPlane inside Hud, so the banner must be built
            // after it.
            GameOverPanel.Banner(canvas, play.gameOverPlane);
            Obj("EventSystem", (Transform)null).Add<EventSystem>();
        }

        /// <summary>A bike prefab: tagged Moto, riding its own camera, with the children MotoControl looks up.</summary>
        static GameObject Bike(int index)
        {
            var bike = Engine.Prefab(Obj("Moto" + index, (Transform)null, "Moto"));
            bike.transform.position = new Vector3(0, 0.1f, -11.8f);
            var control = bike.Add<MotoControl>();
            // Force grows by 0.2 per bike, and each lower gear gets a larger multiple. Bike 0 has
            // 1.6, so gears 1 to 5 get 3.2, 2.72, 2.24, 1.92 and 1.6; bike 4 has 2.4, so gear 1
            // gets 4.8.
            var force = 1.6f + 0.2f * index;
            control.motoGear1 = force * 2f;
            control.motoGear2 = force * 1.7f;
            control.motoGear3 = force * 1.4f;
            control.motoGear4 = force * 1.2f;
            control.motoGear5 = force;
            bike.Add<Rigidbody>().useGravity = false;
            bike.Add<AudioSource>();
            var engine = bike.Add<MotoEngine>();
            // Kit.Clip makes silent mono clips at 44100 samples a second, so 'ready' lasts 2 s as
            // 88200 samples.
            engine.ready = Clip("ready", 2);
            engine.slow = Clip("slow", 3);
            engine.fast1 = Clip("fast1", 2);
            engine.fast2 = Clip("fast2", 3);
            engine.n2o = Clip("n2o", 3);

            var body = Obj("Collider", bike, "Player").Add<BoxCollider>();
            // Centred 0.6 up with a height of 1.2, the collider spans from the bike's origin to
            // 1.2 above it.
            body.center = new Vector3(0, 0.6f, 0);
            body.size = new Vector3(0.3f, 1.2f, 2f);
            // Guang and N2o start inactive; the other children start active.
            Obj("Guang", bike, null, false);
            Obj("N2o", bike, null, false);
            Obj("man", bike);
            Obj("Fire1", bike).Add<ParticleSystem>().startLifetime = 0.3f;
            Obj("Fire2", bike).Add<ParticleSystem>().startLifetime = 0.3f;
            Obj("WheelFront", bike).Add<Wheel>();
            Obj("WheelBack", bike).Add<Wheel>();
            // Each bike carries its own camera, 2.5 up and 6 behind, tagged MainCamera.
            var camera = Obj("Main Camera", bike, "MainCamera");
            camera.transform.localPosition = new Vector3(0, 2.5f, -6f);
            camera.Add<Camera>();
            return bike;
        }

        /// <summary>A road prefab: segments A, B, C... each with its end trigger, a tunnel and the edges.</summary>
        static GameObject Road(int road)
        {
            var g = Engine.Prefab(Obj("Road" + road, (Transform)null));
            var length = offsets[road];
            for (var i = 0; i < segments[road]; i++)
            {
                // Segments are lettered from 'A' by index, so road 1's six segments are A to F.
                var segment = Obj(((char)('A' + i)).ToString(), g);
                var end = Obj("RoadMove", segment);
                // The end trigger sits 2 short of the segment's length, at z 638 for 640 and at
                // 574 on road 0, and RoadMove gets the segment's index.
                end.transform.localPosition = new Vector3(0, 0, length - 2);
                Trigger(end, new Vector3(20, 10, 4));
                end.Add<RoadMove>().index = i;
                // Every segment, whatever its length, gets a tunnel-entry trigger at z 150 with
                // isInHole true and an exit trigger at 230.
                foreach (var (name, z, into) in new[] { ("HoleIn", 150f, true), ("HoleOut", 230f, false) })
                {
                    var hole = Obj(name, segment);
                    hole.transform.localPosition = new Vector3(0, 0, z);
                    Trigger(hole, new Vector3(20, 10, 4));
                    hole.Add<Hole>().isInHole = into;
                }
                foreach (var x in new[] { -4f, 4f })
                {
                    var edge = Obj(x < 0 ? "EdgeLeft" : "EdgeRight", segment, "Road").Add<BoxCollider>();
                    // Each edge is centred at half the length and sized to the full length, so it
                    // spans z 0 to length: for 640 that is 0 to 640 around a centre of 320, at x
                    // -4 and x 4.
                    edge.center = new Vector3(x, 0.5f, length / 2f);
                    edge.size = new Vector3(1f, 2f, length);
                }
            }
            return g;
        }

        static void Trigger(GameObject g, Vector3 size)
        {
            var box = g.Add<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
        }

        /// <summary>CarControl with its four car prefabs (sizes 1 to 4) and a blank texture per colour.</summary>
        static void Cars()
        {
            var control = Obj("CarControl", (Transform)null).Add<CarControl>();
            var colours = new[] { "Black", "Blue", "Red", "White", "Yellow" };
            // Sizes run 1 to 4, so prefabs[size - 1] is the car of that size.
            var prefabs = Enumerable.Range(1, 4).Select(size =>
            {
                var car = Engine.Prefab(Obj("Car" + size, (Transform)null, "Car"));
                car.Add<CarAI>().size = size;
                car.Add<Rigidbody>().useGravity = false;
                car.Add<MeshRenderer>().sharedMaterials = new[] { Material("car" + size) };
                var body = car.Add<BoxCollider>();
                body.center = new Vector3(0, 0.7f, 0);
                body.size = new Vector3(1.4f, 1.4f, carLengths[size - 1]);
                var trigger = Obj("Trigger", car);
                Trigger(trigger, new Vector3(5f, 3f, carLengths[size - 1]));
                // For sizes 1, 2, 3 and 4 the trigger levels are 1, 2, 3 and 2.
                trigger.Add<CarTirrger>().lv = size == 4 ? 2 : size;
                return car.transform;
            }).ToArray();
            control.car1 = prefabs[0];
            control.car2 = prefabs[1];
            control.car3 = prefabs[2];
            control.car4 = prefabs[3];
            // Reflection fills each public field of CarControl declared exactly as Texture with a
            // blank texture named after the field; fields of type Texture2D or any other type are
            // left alone.
            foreach (var field in typeof(CarControl).GetFields().Where(f => f.FieldType == typeof(Texture)))
            {
                field.SetValue(control, Texture(field.Name));
            }
        }

        /// <summary>The speed-strip prefab: a trigger tagged Speedline with its running lights.</summary>
        static GameObject SpeedLine()
        {
            var g = Engine.Prefab(Obj("SpeedLine", (Transform)null, "Speedline"));
            Trigger(g, new Vector3(1.6f, 1f, 6f));
            // The strip gets four materials, light1 to light4.
            g.Add<SpeedUp>().speed = Enumerable.Range(1, 4).Select(i => Material("light" + i)).ToArray();
            return g;
        }

        static void Tips(GameObject root)
        {
            var g = Obj("Tips", root, "Tips");
            var tips = g.Add<Tips>();
            tips.becareful = Tip(g, "BeCareful", "Be careful!");
            // The ready tip fades over 3.5 s instead of the default 1.5 s.
            tips.redayAndGo = Tip(g, "ReadyGo", "Ready... GO!", 3.5f);
            tips.speedUp = Tip(g, "SpeedUp", "Speed up!");
            tips.control1 = Tip(g, "Control1", "Tilt or steer to change lanes");
            tips.control2 = Tip(g, "Control2", "Hold to speed up");
            tips.score = Obj("Score", g);
            // The three score labels start at y 0, -90 and -180 and rise to 200, 110 and 20.
            tips.lv1 = ScoreLabel("lv1", 0);
            tips.lv2 = ScoreLabel("lv2", -90);
            tips.lv3 = ScoreLabel("lv3", -180);
        }

        /// <summary>A tip label, hidden until Tips shows it; each time it shows, its tween fades it
        /// out and then hides it (the ready tip lasts through the 2-s run-up).</summary>
        static UILabel Tip(GameObject parent, string name, string text, float seconds = 1.5f)
        {
            var label = Label(parent, name, text, false);
            var fade = label.gameObject.Add<TweenAlpha>();
            fade.to = 0f;
            fade.duration = seconds;
            // When the fade finishes, the EventDelegate calls SetActive(false) on the label's
            // object.
            fade.onFinished.Add(new EventDelegate(label.gameObject, "SetActive", false));
            return label;
        }

        /// <summary>A floating score label prefab: it rises 200 from y with its tween and removes itself.</summary>
        static GameObject ScoreLabel(string name, float y)
        {
            var g = Engine.Prefab(Obj(name, (Transform)null));
            g.Add<UILabel>();
            var rise = g.Add<TweenPosition>();
            rise.from = new Vector3(0, y, 0);
            rise.to = new Vector3(0, y + 200, 0);
            rise.duration = 1f;
            // destroyTime matches the rise's 1-s duration.
            g.Add<DestoryObj>().destroyTime = 1f;
            return g;
        }

        static PlayUI Hud(GameObject root, Wanring warning, out GameOverUI gameOver, out UILabel rewardTime)
        {
            var g = Obj("PlayUI", root, "PlayUI");
            var play = g.Add<PlayUI>();
            play.speed = Label(g, "Speed");
            play.isKm = Label(g, "Unit");
            play.score = Label(g, "Score");
            play.level = Label(g, "Level");
            play.cursor = Sprite(g, "Cursor", "cursor");
            play.arrow = Sprite(g, "Arrow", "arrow");
            play.gear = Sprite(g, "Gear", "x1");
            play.pauseBtn = Button(g, "PauseBtn");
            // Host's joystick command finds this stick by its name, Move.
            Obj("Move", g).Add<EasyJoystick>();
            rewardTime = Label(g, "RewardTime");

            // The pause panel starts inactive, and its buttons are stored on PlayUI, not on
            // PauseUI.
            var pause = Obj("Pause", root, null, false);
            pause.Add<PauseUI>();
            play.pausePlane = pause;
            play.playBtn = Button(pause, "GoOn");
            play.replayBtn = Button(pause, "Replay");
            play.mainMenuBtn = Button(pause, "MainMenu");
            play.soundBtn = Button(pause, "Sound", "pause_btn_sound_open");
            play.vibrateBtn = Button(pause, "Vibrate", "pause_btn_shake_on");

            // The game-over panel shares the scene's warning, and GameOverPanel.Build links it
            // into play.
            gameOver = GameOverPanel.Build(root, play, warning);
            return play;
        }
    }
}
