/*
 * Plays whole races through the scripted commands passed to Do and checks what the game does. The
 * tests cover the bike's start and control handover, gears and speed limits, steering and tilt,
 * and road segments moved ahead. They also cover traffic spawning and parking, the overtaking
 * labels and rewards, tunnels, the speed strip boost, crashes, pausing and unit display by
 * culture. Static helpers read the live scene each time through tags and UI paths. RideTheEdgeLane
 * seeds Unity's random generator and steers to a lane no car reaches, so long runs stay repeatable
 * and crash-free. RideUntil advances one frame at a time and fails when its time budget ends. Two
 * tests call private CarControl methods through reflection to measure the traffic draws over
 * thousands of samples.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class RaceTests : GameTest
    {
        /// <summary>
        /// UI path prefixes for the race HUD and the pause panel.
        /// </summary>
        const string Hud = "UI Root/PlayUI/";
        const string Pause = "UI Root/Pause/";

        /// <summary>
        /// Looked up by the Moto tag on every access, so it keeps finding the bike after a replay
        /// or a restart creates a new one.
        /// </summary>
        static Transform Bike => GameObject.FindGameObjectWithTag("Moto").transform;
        /// <summary>
        /// Name of the engine clip playing on the bike, which changes with speed.
        /// </summary>
        static string Sound => Bike.GetComponent<AudioSource>().clip.name;
        static string Gear => Get<UISprite>(Hud + "Gear").spriteName;
        static PlayerModel Player => DataManger.GetInstance().GetPlayerInfo();
        /// <summary>
        /// Every car tagged Car, whether it is driving or parked.
        /// </summary>
        static IEnumerable<CarAI> Cars => GameObject.FindGameObjectsWithTag("Car").Select(c => c.GetComponent<CarAI>());

        /// <summary>Plays, then throttles and steers to x 3, beside the right lane, where no car's body reaches.</summary>
        void RideTheEdgeLane(int seed)
        {
            // Seeding makes the traffic pattern the same on every run with the same seed.
            UnityEngine.Random.InitState(seed);
            // Waits 2.5 s so control has been handed over, then holds full throttle and steers
            // right for 0.85 s before straightening.
            Do("click UI Root/HomePage/Play", "run 2.5", "axis Vertical 1", "axis Horizontal 1", "run 0.85", "axis Horizontal 0");
        }

        void RideUntil(Func<bool> done, float seconds)
        {
            // Steps about one 60 Hz frame at a time and stops at the first frame where the
            // condition holds; the following assert fails if the time budget ran out first.
            for (var t = 0f; t < seconds && !done(); t += 1 / 60f) Do("run 0.0167");
            Assert.True(done());
        }

        [Fact]
        public void PlayPutsTheChosenBikeOnItsRoadAndHandsOverControlAfterTwoSeconds()
        {
            // The chosen bike and scene are saved before Start, so the restarted game uses them.
            GameStatus.SetCurrentMoto(2);
            GameStatus.SetCurrentScene(1);
            Start();
            // At 1.5 s the bike is still at its start point, the ReadyGo tip is up and the player
            // has no control yet.
            Do("click UI Root/HomePage/Play", "run 1.5");

            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("Moto2(Clone)", Bike.name);
            Assert.Equal(new Vector3(0, 0.5f, -11.8f), Bike.position);
            var road = At("Road1(Clone)").transform;
            // Road1's six segments sit 640 apart along z, starting at 0.
            Assert.Equal(new[] { 0f, 640, 1280, 1920, 2560, 3200 }, "ABCDEF".Select(c => road.Find(c.ToString()).position.z));
            Assert.True(Shown("UI Root/Tips/ReadyGo"));
            Assert.False(Common.isControl);

            // By 2.5 s control has passed to the player, the bike has moved forward and the slow
            // engine sound plays.
            Do("run 1");
            Assert.True(Common.isControl);
            Assert.True(Bike.position.z > -11f);
            Assert.Equal("slow", Sound);

            // Each tip hides again after it shows, so the warning shows on each exit from the lanes.
            Do("run 1.5");
            Assert.False(Shown("UI Root/Tips/ReadyGo"));
            // Steering right for a second leaves the lanes and shows the BeCareful tip; returning
            // and waiting 4 s hides it, so a second exit can show it again.
            Do("axis Horizontal 1", "run 1", "axis Horizontal 0");
            Assert.True(Shown("UI Root/Tips/BeCareful"));
            Do("axis Horizontal -1", "run 1", "axis Horizontal 0", "run 4");
            Assert.False(Shown("UI Root/Tips/BeCareful"));
            Do("axis Horizontal 1", "run 1", "axis Horizontal 0");
            Assert.True(Shown("UI Root/Tips/BeCareful"));
            Assert.False(Common.isCrash);
        }

        [Fact]
        public void ThrottleRisesThroughTheGearsToTopSpeedAndSteeringOrTiltCrossesTheLanes()
        {
            Do("click UI Root/HomePage/Play", "run 2.5");
            // Before any throttle the HUD reads cruise speed in Mph at gear x1.
            Assert.Equal(("35", "Mph", "x1"), (Text(Hud + "Speed"), Text(Hud + "Unit"), Gear));

            // Each frame the gear follows the speed bands between cruise and top speed.
            var seen = new List<int>();
            void Ride(int frames)
            {
                for (var i = 0; i < frames; i++)
                {
                    Do("run 0.0167");
                    var gap = MotoControl.maxSpeed - MotoControl.minSpeed;
                    var over = MotoControl.currentSpeed - MotoControl.minSpeed;
                    // Recomputes the expected gear from the gap between the limits. With a gap of
                    // 10: over 0 gives gear 1, over 4 gives 2, over 7 gives 3, over 9 gives 4 and
                    // over 10 gives 5.
                    var gear = over <= 0 ? 1 : over <= gap / 2 ? 2 : over <= gap * 3 / 4 ? 3 : over < gap ? 4 : 5;
                    Assert.Equal(gear, MotoControl.gear);
                    // Records each change of gear, so the list shows the order the gears were
                    // passed through.
                    if (seen.LastOrDefault() != gear) seen.Add(gear);
                }
            }

            Do("axis Vertical 1");
            Ride(60);
            Assert.Equal("x2", Gear);
            Assert.Equal("fast1", Sound);
            // The score is sampled at gear 2 so the next four seconds of faster riding can be
            // measured.
            var score = int.Parse(Text(Hud + "Score"));
            Ride(240);
            // At top speed the HUD shows 60, gear x5 and the first grade, and the cursor turns
            // red.
            Assert.Equal(("60", "x5", "Grade-1"), (Text(Hud + "Speed"), Gear, Text(Hud + "Level")));
            Assert.Equal(Color.red, Get<UISprite>(Hud + "Cursor").color);
            Assert.Equal("fast2", Sound);
            // Four seconds near top speed must add more than 208 points.
            Assert.True(int.Parse(Text(Hud + "Score")) > score + 4 * 26 * 2);
            Assert.NotEqual(0f, Bike.Find("WheelFront").localEulerAngles.x);

            Do("axis Vertical 0");
            // Releasing the throttle for two seconds brings the speed back exactly to the minimum,
            // not below it.
            Ride(120);
            Assert.Equal(MotoControl.minSpeed, MotoControl.currentSpeed);
            Assert.Equal(("x1", "slow"), (Gear, Sound));
            // The gears rose and fell one step at a time, with no gear skipped either way.
            Assert.Equal(new[] { 2, 3, 4, 5, 4, 3, 2, 1 }, seen);
            // Holding the mouse button also works as a throttle.
            Do("mouse 1", "run 1", "mouse 0");
            Assert.True(MotoControl.currentSpeed > MotoControl.minSpeed);

            // Steering left moves the bike past x -0.5; a tilt to the right then brings it back by
            // more than half a unit.
            Do("axis Horizontal -1", "run 0.3", "axis Horizontal 0", "run 0.5");
            var x = Bike.position.x;
            Assert.True(x < -0.5f);
            Do("tilt 0.5", "run 0.3", "tilt 0", "run 0.5");
            Assert.True(Bike.position.x > x + 0.5f);
            Assert.False(Common.isCrash);
        }

        [Fact]
        public void InJoystickModeTheStickNamedMoveSteersAndThrottles()
        {
            // The LeftAndRight toggle in the settings switches control to the on-screen stick.
            Do("click UI Root/HomePage/Setting", "click UI Root/Setting/LeftAndRight", "click UI Root/Setting/Close");
            // In this mode the keyboard throttle has no effect, so the speed stays at 35 after a
            // second of it.
            Do("click UI Root/HomePage/Play", "run 2.5", "axis Vertical 1", "run 1");
            Assert.Equal("35", Text(Hud + "Speed"));

            // A stick pushed up and slightly right both speeds the bike up and moves it right.
            Do("axis Vertical 0", "joystick 0.05 1", "run 1");
            Assert.True(MotoControl.currentSpeed > MotoControl.minSpeed + 1);
            var x = Bike.position.x;
            Assert.True(x > 0.5f);
            // Releasing the stick lets the speed fall back to cruise, and the bike stops drifting
            // right.
            Do("joystick end", "run 2");
            Assert.Equal("35", Text(Hud + "Speed"));
            Assert.True(Bike.position.x < x + 0.5f);
        }

        [Fact]
        public void RidingPastASegmentsEndMovesItAheadOfTheLastOne()
        {
            RideTheEdgeLane(1);
            var road = At("Road0(Clone)").transform;
            // Riding past z 580 takes the bike beyond the end of segment A.
            RideUntil(() => Bike.position.z > 580, 25);

            // Road0's segments are 576 long: A was moved to 1728, one length past C at 1152.
            Assert.Equal(new[] { 1728f, 576, 1152 }, "ABC".Select(c => road.Find(c.ToString()).position.z));
        }

        [Fact]
        public void CarsComeAheadPastZ70AndPassingOneGivesLabelsPointsCoinsAndTheCoinSound()
        {
            RideTheEdgeLane(1);
            // The first car appears once the bike reaches z 70.
            RideUntil(() => Cars.Any(), 5);
            Assert.InRange(Bike.position.z, 70, 71);

            // Tracks the cars already checked, so each car is checked once each time it is
            // enabled.
            var enabled = new HashSet<CarAI>();
            var labels = At("UI Root/Tips/Score").transform;
            var coins = Player.coins;
            RideUntil(() =>
            {
                // A new car never comes nearer than 70 ahead (less the bike's move in the frame).
                Assert.All(Cars.Where(c => c.isEnable && enabled.Add(c)), c => Assert.True(c.transform.position.z - Bike.position.z >= 69));
                // A parked car leaves the set, so its next enabling is checked again.
                foreach (var car in Cars.Where(c => !c.isEnable)) enabled.Remove(car);
                // Rides until the first overtake adds score labels.
                return labels.childCount > 0;
            }, 20);

            // A pass from x 3 of a right-lane car (x 2) is close: size points, gear and close bonus on the right side.
            var texts = labels.Cast<Transform>().Select(l => l.GetComponent<UILabel>().text).ToList();
            // Three labels appear: the size points, then the gear value twice.
            Assert.Equal(3, texts.Count);
            Assert.Contains(texts[0], new[] { "+10", "+20", "+30" });
            Assert.Equal(new[] { "+" + MotoControl.gear, "+" + MotoControl.gear }, texts.Skip(1));
            // A label x of 100 places all three labels on the right side.
            Assert.All(labels.Cast<Transform>(), l => Assert.Equal(100f, l.GetComponent<TweenPosition>().from.x));
            // A pass also adds at least 10 coins and plays the addScore sound; the bike at x 3 is
            // off the lanes, so the BeCareful tip is up.
            Assert.True(Player.coins >= coins + 10);
            Assert.Equal("addScore", Get<EffectSound>("EffectSound").source[0].clip.name);
            Assert.True(Shown("UI Root/Tips/BeCareful"));

            var shown = labels.Cast<Transform>().ToList();
            // The labels are destroyed after about a second.
            Do("run 1.1");
            Assert.All(shown, l => Assert.True(l == null));
            // A passed car is later parked more than 50 behind with its renderer off, then enabled
            // again at least 69 ahead of the bike.
            RideUntil(() => Cars.Any(c => !c.isEnable), 10);
            var parked = Cars.First(c => !c.isEnable);
            Assert.True(parked.transform.position.z < -50);
            Assert.False(parked.GetComponent<Renderer>().enabled);
            RideUntil(() => parked.isEnable, 20);
            Assert.True(parked.transform.position.z > Bike.position.z + 69);

            // Some cars change one lane as the bike comes near and end up on that lane's line.
            RideUntil(() => Cars.Any(c => c.isEnable && c.turnCompleted), 20);
            var turned = Cars.First(c => c.isEnable && c.turnCompleted);
            // A lane's line is at x = (roadway − 2) × 2; for example, roadway 3 gives x 2 and
            // roadway 1 gives x −2.
            Assert.Equal((turned.roadway - 2) * 2f, turned.transform.position.x);
            Assert.False(Common.isCrash);
        }

        [Fact]
        public void EnteringATunnelRaisesTheGradeAndTheSpeedLimitsUntilTheCapAndShowsTheSpeedUpTip()
        {
            RideTheEdgeLane(1);
            // Entering the first tunnel raises the grade from 1 to 2.
            RideUntil(() => Common.gameLevel == 2, 10);

            Do("run 0.1");
            Assert.Equal("Grade-2", Text(Hud + "Level"));
            // The limits rise at grade 2: the top limit becomes 31.2928 and the bottom limit
            // 17.8816, and the SpeedUp tip shows.
            Assert.Equal(31.2928f, MotoControl.maxSpeed, 3);
            Assert.Equal(17.8816f, MotoControl.minSpeed, 3);
            Assert.True(Shown("UI Root/Tips/SpeedUp"));
            // The tunnel entry and exit messages are sent but nothing receives them, which leaves
            // a log line each time.
            Assert.Contains(Log, l => l.Contains("SendMessage IntoHole has no receiver"));
            Do("run 3");
            // Three seconds later the HUD shows 70.
            Assert.Equal("70", Text(Hud + "Speed"));
            Assert.Contains(Log, l => l.Contains("SendMessage OutHole has no receiver"));

            // Each further tunnel raises them again, up to the cap.
            var limits = new List<(float, float)>();
            for (var i = 0; i < 6; i++)
            {
                // Sending SpeedUp directly stands in for further tunnels. Each call adds 4.4704 to
                // the top limit and 2.2352 to the bottom limit; for example, 31.2928 + 4.4704 =
                // 35.7632.
                Bike.gameObject.SendMessage("SpeedUp");
                limits.Add((MotoControl.minSpeed, MotoControl.maxSpeed));
            }
            // The sixth call changes nothing, so both limits are capped at 53.6448 and 29.0576.
            // The values are rounded because float sums drift in the last digits.
            Assert.Equal(new[] { 35.7632f, 40.2336f, 44.704f, 49.1744f, 53.6448f, 53.6448f }, limits.Select(l => (float)Math.Round(l.Item2, 4)));
            Assert.Equal(new[] { 20.1168f, 22.352f, 24.5872f, 26.8224f, 29.0576f, 29.0576f }, limits.Select(l => (float)Math.Round(l.Item1, 4)));
        }

        [Fact]
        public void AMinuteInASpeedStripAppearsAheadAndRidingOntoItBoostsForTenSeconds()
        {
            RideTheEdgeLane(3);
            // No speed strip exists after 56 s; within the next 2 s one appears.
            Do("run 56");
            Assert.Null(GameObject.FindGameObjectWithTag("Speedline"));
            RideUntil(() => GameObject.FindGameObjectWithTag("Speedline") != null, 2);
            var strip = GameObject.FindGameObjectWithTag("Speedline").transform;
            // The strip is placed 100 ahead of the camera at x 2.1.
            Assert.Equal(Camera.main.transform.position.z + 100, strip.position.z, 3);
            Assert.Equal(2.1f, strip.position.x, 3);

            var speed = MotoControl.currentSpeed;
            // Riding onto the strip multiplies the speed by 1.2 and shows the N2o effect and the
            // wind. It also turns the bike's collider into a trigger, with the Guang effect still
            // off.
            RideUntil(() => Common.isN2o, 3);
            var start = Time.time;
            Assert.Equal(speed * 1.2f, MotoControl.currentSpeed, 3);
            Assert.True(Bike.Find("N2o").gameObject.activeSelf);
            Assert.True(At("SpeedUpWind").activeSelf);
            Assert.True(Bike.Find("Collider").GetComponent<BoxCollider>().isTrigger);
            Assert.False(Bike.Find("Guang").gameObject.activeSelf);

            // Runs whatever remains of 7.1 s since the boost began, because RideUntil may have
            // overshot it. The invariant culture keeps the decimal point parseable.
            Do("run " + (7.1f - (Time.time - start)).ToString(CultureInfo.InvariantCulture));
            // Guang switches on partway through while the boost continues.
            Assert.True(Bike.Find("Guang").gameObject.activeSelf);
            Assert.Equal(speed * 1.2f, MotoControl.currentSpeed, 3);
            RideUntil(() => !Common.isN2o, 3.5f);
            // The boost lasts about ten seconds; then every effect is off, the collider is solid
            // again and the speed is exactly what it was before the boost.
            Assert.True(Time.time - start > 9.9f);
            Assert.False(Bike.Find("N2o").gameObject.activeSelf || Bike.Find("Guang").gameObject.activeSelf || At("SpeedUpWind").activeSelf);
            Assert.False(Bike.Find("Collider").GetComponent<BoxCollider>().isTrigger);
            Assert.Equal(speed, MotoControl.currentSpeed, 3);
        }

        [Fact]
        public void HittingACarOrTheRoadEdgeCrashesStopsTheTrafficAndOpensGameOverTwoSecondsLater()
        {
            UnityEngine.Random.InitState(3);
            Do("click UI Root/HomePage/Play", "run 2.5", "axis Vertical 1");
            // With seed 3, full throttle straight ahead ends in a crash within ten seconds.
            RideUntil(() => Common.isCrash, 10);

            // A crash with vibration on logs a vibrate, plays the crash sound and removes every
            // car's Rigidbody.
            Assert.Contains(Log, l => l.Contains("Handheld.Vibrate"));
            Assert.Contains(Log, l => l.Contains("SendMessage MotoCarsh has no receiver"));
            Assert.Equal("crash", Get<EffectSound>("EffectSound").source[0].clip.name);
            Assert.All(Cars, c => Assert.Null(c.GetComponent<Rigidbody>()));
            var cars = Cars.Select(c => c.transform.position).ToList();
            // The best score is already saved at the crash.
            var best = Player.bestSocre;
            Assert.True(best > 0);
            // Cars stay frozen, and GameOver waits about two seconds before it shows, with the
            // speed set to 0.
            Do("run 1.9");
            Assert.False(Shown("UI Root/GameOver"));
            Assert.Equal(cars, Cars.Select(c => c.transform.position));
            Do("run 0.2");
            Assert.True(Shown("UI Root/GameOver"));
            Assert.Equal(0, MotoControl.currentSpeed);
            Start();
            // The best score survives a restart, so it has been stored.
            Assert.Equal(best, Player.bestSocre);

            // With vibration turned off, running off the road's left edge past x −3 also crashes,
            // but logs no vibrate.
            GameStatus.SetVibrateStatus("False");
            Start();
            Do("click UI Root/HomePage/Play", "run 2.5", "axis Horizontal -1", "run 2");
            Assert.True(Common.isCrash);
            Assert.True(Bike.position.x < -3f);
            Assert.DoesNotContain(Log, l => l.Contains("Handheld.Vibrate"));
        }

        [Fact]
        public void ABoostedBikePassesThroughCarsButStillCrashesAtTheRoadsEdge()
        {
            Do("click UI Root/HomePage/Play", "run 2.5");
            var strip = UnityEngine.Object.FindObjectOfType<ObstructControl>().speedLine;
            // A strip 10 ahead and a car 30 ahead in the bike's lane test the boost's trigger
            // collider.
            UnityEngine.Object.Instantiate(strip, new Vector3(0, 0.06f, Bike.position.z + 10), Quaternion.identity);
            var car = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<CarControl>().car3, new Vector3(0, 0, Bike.position.z + 30), Quaternion.identity);
            Do("run 2");
            Assert.True(Common.isN2o);
            // The boosted bike ends up more than 5 past the car without crashing.
            Assert.True(Bike.position.z > car.position.z + 5);
            Assert.False(Common.isCrash);

            // The road's edge still crashes a boosted bike.
            Do("axis Horizontal -1", "run 2");
            Assert.True(Common.isCrash);
        }

        [Fact]
        public void PauseStopsTheRaceAndOffersResumeReplayMenuAndTheSavedToggles()
        {
            // Vibration is saved off before the restart, so the pause panel starts with its
            // vibrate toggle off.
            GameStatus.SetVibrateStatus("False");
            Start();
            Do("click UI Root/HomePage/Play", "run 3", "click " + Hud + "PauseBtn");
            // Pausing sets the time scale to 0, and the bike does not move during the next second.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(("pause_btn_sound_open", "pause_btn_shake_off"), (Get<UIButton>(Pause + "Sound").normalSprite, Get<UIButton>(Pause + "Vibrate").normalSprite));
            var z = Bike.position.z;
            Do("run 1");
            Assert.Equal(z, Bike.position.z);

            // Each toggle flips both its sprite and the saved setting.
            Do("click " + Pause + "Sound", "click " + Pause + "Vibrate");
            Assert.Equal(("pause_btn_sound_close", "pause_btn_shake_on"), (Get<UIButton>(Pause + "Sound").normalSprite, Get<UIButton>(Pause + "Vibrate").normalSprite));
            Assert.Equal((false, true), (GameStatus.GetSoundStatus(), GameStatus.GetVibrateStatus()));

            // GoOn restores the time scale, and the bike covers more than 10 in the next second.
            Do("click " + Pause + "GoOn", "run 1");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Shown("UI Root/Pause"));
            Assert.True(Bike.position.z > z + 10);

            // The pause panel shows an interstitial; the player closes it before using the back key.
            Do("ad close");
            // During the race the back key opens the pause panel and stops time.
            Do("key Escape");
            Assert.True(Shown("UI Root/Pause"));
            Assert.Equal(0, Time.timeScale);
            Do("ad close");
            Do("key Escape");
            Assert.False(Shown("UI Root/Pause"));
            Assert.Equal(1, Time.timeScale);

            // Replay puts a new bike back at the start, unpaused and at normal time.
            Do("click " + Hud + "PauseBtn", "click " + Pause + "Replay", "run 0.1");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Common.isPause);
            Assert.Equal(-11.8f, Bike.position.z, 3);
            // MainMenu loads the HomePage scene.
            Do("click " + Hud + "PauseBtn", "click " + Pause + "MainMenu");
            Assert.Equal("HomePage", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void GroupSizesAndLaneChangesFollowTheGrade()
        {
            Do("click UI Root/HomePage/Play", "run 0.1");
            var control = UnityEngine.Object.FindObjectOfType<CarControl>();
            // Seeding before the draws keeps the measured shares the same on every run.
            UnityEngine.Random.InitState(7);
            List<T> Draw<T>(string rule, int grade)
            {
                // Setting the grade before each batch makes the private methods draw for that
                // grade.
                Common.gameLevel = grade;
                var method = typeof(CarControl).GetMethod(rule, BindingFlags.Instance | BindingFlags.NonPublic);
                // 3000 draws per grade are enough for every possible value to appear and for the
                // shares to settle.
                return Enumerable.Range(0, 3000).Select(_ => (T)method.Invoke(control, null)).ToList();
            }
            foreach (var (grade, most) in new[] { (1, 1), (2, 2), (4, 4), (6, 6), (7, 5), (8, 7), (9, 5) })
            {
                // The distinct group sizes must be exactly 1 up to the listed maximum: 1, 2, 4, 6,
                // 5, 7 and 5 for grades 1, 2, 4, 6, 7, 8 and 9.
                Assert.Equal(Enumerable.Range(1, most), Draw<int>("GetProduceCarCount", grade).Distinct().OrderBy(n => n));
            }
            // A draw of 5 or more out of 1..4+grade turns; past grade 6, out of 1..7 on even grades and 1..10 on odd.
            foreach (var (grade, share) in new[] { (1, 1 / 5f), (2, 2 / 6f), (6, 6 / 10f), (8, 3 / 7f), (9, 6 / 10f) })
            {
                // The share of turning cars is compared to one decimal place; for example, grade 8
                // draws from 1..7, where 5, 6 and 7 turn, giving 3/7 ≈ 0.43.
                Assert.Equal(share, Draw<bool>("GetCarBehavior", grade).Count(t => t) / 3000f, 1);
            }
        }

        [Fact]
        public void OvertakingPointsFollowTheCarSizeTheGearAndACloseOrWidePassOnEitherSide()
        {
            Do("click UI Root/HomePage/Play", "run 0.1");
            var control = UnityEngine.Object.FindObjectOfType<CarControl>();
            var rider = Bike.Find("Collider").GetComponent<Collider>();
            var labels = At("UI Root/Tips/Score").transform;
            var cases = new[]
            {
                // car prefab, car x, rider x, gear: label texts, label x (0: the prefab's own place)
                (control.car1, 0.4f, 2.4f, 1, new[] { "+10" }, 0f),
                (control.car3, 0.5f, 1.5f, 3, new[] { "+30", "+3", "+3" }, 100f),
                (control.car2, -0.5f, 1.5f, 4, new[] { "+20", "+4" }, -200f),
                (control.car4, -2f, -0.95f, 1, new[] { "+20", "+1" }, -200f),
            };
            foreach (var (prefab, carX, riderX, gear, texts, x) in cases)
            {
                // Each case places a car at z 50 and the bike at z 40 at the case's x values, with
                // the gear forced.
                var car = UnityEngine.Object.Instantiate(prefab, new Vector3(carX, 0, 50), Quaternion.identity);
                Bike.position = new Vector3(riderX, 0.1f, 40);
                MotoControl.gear = gear;
                var (score, exp, coins) = (Player.score, Player.playerExp, Player.coins);
                var before = labels.childCount;
                // Firing the car's trigger directly with the rider's collider scores a pass
                // without riding.
                car.Find("Trigger").gameObject.SendMessage("OnTriggerEnter", rider);

                var added = labels.Cast<Transform>().Skip(before).ToList();
                Assert.Equal(texts, added.Select(l => l.GetComponent<UILabel>().text));
                Assert.All(added, l => Assert.Equal(x, l.GetComponent<TweenPosition>().from.x));
                // The score rises by the sum of the new labels' values. Experience rises by 10 per
                // label, and coins always rise by 10.
                Assert.Equal(texts.Sum(t => int.Parse(t)), Player.score - score, 3);
                Assert.Equal((10 * texts.Length, 10), (Player.playerExp - exp, Player.coins - coins));
            }
        }

        [Fact]
        public void SpeedShowsInMphOrKmhAndCoinsComeFasterFrom60Mph()
        {
            foreach (var (culture, cruise, top, unit) in new[] { ("en-US", "35", "60", "Mph"), ("zh-CN", "56", "96", "Km/h") })
            {
                var old = CultureInfo.CurrentUICulture;
                // Only the restart and its first frame run under the test culture; the old culture
                // is restored even if the restart throws.
                CultureInfo.CurrentUICulture = new CultureInfo(culture);
                try
                {
                    Start();
                    Do("run 0.1");
                }
                finally { CultureInfo.CurrentUICulture = old; }
                Do("click UI Root/HomePage/Play", "run 2.5");
                // A culture set at startup picks the unit: 35 and 60 Mph show as 56 and 96 Km/h.
                Assert.Equal((cruise, unit), (Text(Hud + "Speed"), Text(Hud + "Unit")));
                // Coins come 5 at a time at cruise speed and 15 at a time at top speed.
                Assert.Equal(5, NextCoins());
                Do("axis Vertical 1", "run 5");
                Assert.Equal(top, Text(Hud + "Speed"));
                Assert.Equal(15, NextCoins());
                Do("axis Vertical 0");
            }
        }

        int NextCoins()
        {
            var coins = Player.coins;
            // Waits up to 1.1 s for the next coin gain and returns its size.
            RideUntil(() => Player.coins != coins, 1.1f);
            return Player.coins - coins;
        }

        [Fact]
        public void AnOutOfRangeSegmentIndexWrapsToTheFirstSegment()
        {
            Do("click UI Root/HomePage/Play", "run 0.1");
            var road = At("Road0(Clone)").transform;
            var manager = GameObject.FindGameObjectWithTag("RoadManger");
            // Index 3 is out of range and wraps to A, which moves 576 past C: 0 becomes 1728.
            // Index 1 then moves B to 2304, and index 7 wraps to A again, moving it to 2880.
            manager.SendMessage("MoveRoadForNewRoad", 3);
            manager.SendMessage("MoveRoadForNewRoad", 1);
            manager.SendMessage("MoveRoadForNewRoad", 7);
            Assert.Equal(new[] { 2880f, 2304, 1152 }, "ABC".Select(c => road.Find(c.ToString()).position.z));
        }
    }
}
