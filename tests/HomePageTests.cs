/*
 * Drives the home page through host commands, as a player would: clicks, the back key, network on
 * or off, and advancing time. It checks which panels open, what is saved, and what a later Start
 * reads back. The ranking cases fix the random seed and compare the ten listed rows against score
 * bands. The native gift cases set the player's show count, last date and daily budget directly,
 * then count what each opening pays. The back-key case inspects the manager's stack and how
 * Time.timeScale follows its top entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class HomePageTests : GameTest
    {
        const string Home = "UI Root/HomePage/";
        const string Set = "UI Root/Setting";
        const string Native = "cvs_BaseMain/NativeFull";

        /// <summary>
        /// This is the live player record in memory. Saved values are read through GameData.Load
        /// where the test must prove that something was written.
        /// </summary>
        static PlayerModel Player => DataManger.GetInstance().GetPlayerInfo();

        [Fact]
        public void SettingsSwitchAndSaveEachChoiceAndTheNextStartReadsThemBack()
        {
            var music = Get<AudioSource>("Main Camera/BGM");
            // While Settings is open, the Help button on the page below does nothing.
            Do("click " + Home + "Setting", "click " + Home + "Help");
            Assert.True(Shown(Set));
            Assert.False(Shown("UI Root/HelpPlane"));

            Do("click " + Set + "/LeftAndRight");
            // The left-and-right control sets the joystick flag, shows the finger hint and lights
            // its own button while greying the tilt button. The tilt button does the opposite and
            // starts its rotation tween.
            Assert.True(Common.isJoystick);
            Assert.True(Shown(Set + "/LeftAndRight/Finger"));
            Assert.Equal((Color.white, Color.gray), (Get<UIButton>(Set + "/LeftAndRight").defaultColor, Get<UIButton>(Set + "/Grv").defaultColor));
            Assert.False(Get<TweenRotation>(Set + "/Grv").enabled);
            Do("click " + Set + "/Grv");
            Assert.False(Common.isJoystick);
            Assert.False(Shown(Set + "/LeftAndRight/Finger"));
            Assert.True(Get<TweenRotation>(Set + "/Grv").enabled);
            // Joystick is switched back on here, so the restart below should read it as true.
            Do("click " + Set + "/LeftAndRight");

            Do("click " + Set + "/Sound");
            Assert.False(music.isPlaying);
            Assert.Equal("pause_btn_sound_close", Get<UIButton>(Set + "/Sound").normalSprite);
            Do("click " + Set + "/Vibrate", "click " + Set + "/VisualAngle");
            Assert.Equal(("pause_btn_shake_off", "sitting_btn_video_on"), (Get<UIButton>(Set + "/Vibrate").normalSprite, Get<UIButton>(Set + "/VisualAngle").normalSprite));

            Do("click " + Set + "/Close");
            Assert.False(Shown(Set));
            // The back key closes Settings itself and must not go on to open the Quit panel.
            Do("click " + Home + "Setting", "key Escape");
            Assert.False(Shown(Set));
            Assert.False(Shown("UI Root/Quit"));

            // A new start on the same data folder shows which choices were saved: joystick on,
            // sound off, vibrate off, and the visual angle switched from its default.
            Start();
            Assert.Equal((true, false, false, true), (Common.isJoystick, Common.isSound, Common.isVibrat, Common.gameVisualAngle));
            Do("click " + Home + "Setting", "click " + Set + "/Sound");
            Assert.True(Get<AudioSource>("Main Camera/BGM").isPlaying);
            // The sound choice is kept as the text "True" or "False", not as a bool.
            Assert.Equal("True", PlayerPrefs.GetString("Sound"));
        }

        [Fact]
        public void HelpClosesOnItsPlaneOrTheBackKey()
        {
            Do("click " + Home + "Help");
            Assert.True(Shown("UI Root/HelpPlane"));
            Do("click UI Root/HelpPlane");
            Assert.False(Shown("UI Root/HelpPlane"));
            // Closing Help also clears the shared flag that blocks the home buttons.
            Assert.False(Common.isSetting);

            Do("click " + Home + "Help", "key Escape");
            Assert.False(Shown("UI Root/HelpPlane"));
            Assert.False(Shown("UI Root/Quit"));
        }

        [Fact]
        public void RankingLoadsThenShowsTheTopTenAndNeedsTheNetwork()
        {
            Do("network off", "click " + Home + "Rank");
            Assert.False(Shown("UI Root/Rank"));
            Assert.Equal("No network", Text("UI Root/Warning/Label"));

            // With the network on, the list is still loading at 1.9 s. A further 3.2 s, 5.1 s in
            // all, shows it.
            Do("network on", "click " + Home + "Rank", "run 1.9");
            Assert.True(Shown("UI Root/Rank/Loading"));
            Assert.False(Shown("UI Root/Rank/RankItem"));
            Do("run 3.2");
            Assert.False(Shown("UI Root/Rank/Loading"));
            var rows = Enumerable.Range(1, 10).Select(i => "UI Root/Rank/RankItem/Row" + i + "/").ToList();
            Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), rows.Select(r => Text(r + "Rank")));
            // A new player has a score far below the top ten, so the name "You" is in none of
            // these rows.
            Assert.Equal("954717", Text(rows[0] + "Score"));
            Assert.DoesNotContain("You", rows.Select(r => Text(r + "Name")));

            Do("click UI Root/Rank/Close");
            Assert.False(Shown("UI Root/Rank"));
            // Once loaded, the list shows again at once on reopening, with no new loading wait.
            Do("click " + Home + "Rank");
            Assert.True(Shown(rows[9] + "Rank"));
            Do("key Escape");
            Assert.False(Shown("UI Root/Rank"));
            Assert.False(Common.isSetting);
        }

        [Fact]
        public void RankingPutsThePlayerInTheScoreBandOnTheRowOfTheRanksLastDigit()
        {
            UnityEngine.Random.InitState(7);
            // Each tuple is a best score and the inclusive range of ranks it must be given. For
            // example, 750000 falls in ranks 4 to 10, and 1999 falls in ranks 29991 to 29999.
            var bands = new[]
            {
                (1000000, 1, 1), (999999, 2, 2), (800000, 3, 3), (799990, 4, 10), (750000, 4, 10), (749999, 11, 30),
                (450000, 51, 100), (100000, 2001, 3000), (2000, 10001, 20000), (1999, 29991, 29999),
            };
            var lastRows = new List<int>();
            foreach (var (best, low, high) in bands)
            {
                // Every band starts fresh and waits the full 5.1 s load. The current score is 1,
                // so only the best score decides the place.
                Start();
                Player.score = 1;
                Player.bestSocre = best;
                Do("click " + Home + "Rank", "run 5.1");
                var rows = Enumerable.Range(1, 10).Select(i => "UI Root/Rank/RankItem/Row" + i + "/").ToList();
                var ranks = rows.Select(r => int.Parse(Text(r + "Rank"))).ToList();
                var scores = rows.Select(r => int.Parse(Text(r + "Score"))).ToList();
                var row = rows.FindIndex(r => Text(r + "Name") == "You") + 1;
                var rank = ranks[row - 1];

                Assert.InRange(rank, low, high);
                // The player's row is the last digit of the rank, and a rank ending in 0 uses row
                // 10. For example, rank 14 sits on row 4 of a page listing ranks 11 to 20.
                Assert.Equal(rank % 10 == 0 ? 10 : rank % 10, row);
                Assert.Equal(best, scores[row - 1]);
                Assert.Equal((Color.green, 30), (Get<UILabel>(rows[row - 1] + "Name").color, Get<UILabel>(rows[row - 1] + "Name").fontSize));
                Assert.Equal(Enumerable.Range(ranks[0], 10), ranks);
                Assert.True(scores.Take(row - 1).All(s => s >= best) && scores.Skip(row).All(s => s < best));
                if (rank > 20000) Assert.All(rows.Where((r, i) => i != row - 1), r => Assert.Equal("Player", Text(r + "Name")));
                // In the top ranks the other leading rows keep fixed scores of 999999, 899999 and
                // 799999.
                if (rank <= 4) Assert.All(Enumerable.Range(0, 3).Where(i => i != row - 1), i => Assert.Equal(999999 - 100000 * i, scores[i]));
                lastRows.Add(row);
            }
            // With seed 7 at least one band must give a rank ending in 0, which checks the row-10
            // case.
            Assert.Contains(10, lastRows);
        }

        [Fact]
        public void QuitOpensOnTheBackKeyOpensTheRecommendationAndExitSavesTheReward()
        {
            Common.recommandUrl = "http://example.com/other-game";
            // On the home page the back key opens Quit, and while Quit is open the Setting button
            // does nothing.
            Do("key Escape", "click " + Home + "Setting");
            Assert.True(Shown("UI Root/Quit"));
            Assert.False(Shown(Set));
            Do("click UI Root/Quit/Cancel");
            Assert.False(Shown("UI Root/Quit"));
            // A second back key closes the Quit panel that the first one opened.
            Do("key Escape", "key Escape");
            Assert.False(Shown("UI Root/Quit"));

            Do("key Escape", "click UI Root/Quit/Try", "click UI Root/Quit/RecommandBiglBtn");
            // Try and the large recommendation button both open the same configured link, so it is
            // logged twice.
            Assert.Equal(2, Log.Count(l => l.EndsWith("OpenURL http://example.com/other-game")));
            Do("click UI Root/Quit/Exit");
            // Exiting stores the reward status before the quit request.
            Assert.True(GameStatus.GetRewardStatus());
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void FestivalGiftGivesThreeThousandCoinsOnceAndIsNotOfferedAgain()
        {
            // The date check (day 358) reads the machine's clock; the panel is opened here as it would be.
            Common.isSetting = true;
            At("UI Root/Festival").SetActive(true);
            Do("click UI Root/Festival/GetReward");
            Assert.False(Shown("UI Root/Festival"));
            Assert.False(Common.isSetting);
            Assert.Equal("+3000 Coins", Text("UI Root/Warning/Label"));
            Assert.Equal(3000, GameData.Load<PlayerModel>("Player").totalCoins);

            Start();
            // The festival flag is saved, so the next start knows the gift was taken and keeps the
            // panel hidden.
            Assert.True(Common.isFestival);
            Assert.False(Shown("UI Root/Festival"));
            Assert.Equal(3000, Player.totalCoins);
        }

        [Fact]
        public void NativeGiftSlidesInOverAPausedGameRewardsAndSavesOnClose()
        {
            // Half a second of running lets the page finish starting before the gift is opened.
            Do("run 0.5", "click " + Home + "Gift");
            Assert.Equal(0f, Time.timeScale);
            // The gift stops game time. The panel moves to x = 0 at once, while its background is
            // still sliding up from -800.
            Assert.Equal(0f, At(Native).transform.localPosition.x);
            Assert.InRange(At(Native + "/bg").transform.localPosition.y, -800f, -1f);
            // The slide must run on real time, because game time is now 0.
            Do("run 1");
            Assert.Equal(0f, At(Native + "/bg").transform.localPosition.y);
            Assert.True(Shown(Native + "/bg/reward"));
            var coins = int.Parse(Get<UnityEngine.UI.Text>(Native + "/bg/reward/count").text.Substring(1));
            Assert.InRange(coins, 50, 99);
            Assert.Equal(coins, Player.totalCoins);

            Do("click " + Native + "/bg/btn_close_small");
            Assert.Equal((1f, -800f), (Time.timeScale, At(Native).transform.localPosition.x));
            Assert.False(Common.isSetting);
            // The daily budget starts at 500 and loses what this show paid. The show count is
            // saved as 1.
            Assert.Equal((coins, 1, 500 - coins), (GameData.Load<PlayerModel>("Player").totalCoins, GameData.Load<PlayerModel>("Player").ShowNativeCount, GameData.Load<PlayerModel>("Player").LastNativeRewardCount));

            // The back key closes the gift the same way the close button does, and does not open
            // Quit.
            Do("click " + Home + "Gift", "key Escape");
            Assert.Equal((1f, -800f), (Time.timeScale, At(Native).transform.localPosition.x));
            Assert.False(Shown("UI Root/Quit"));
        }

        /// <summary>Opens and closes the native gift; the coins it paid, or null when it paid none.</summary>
        int? Gift()
        {
            Do("click " + Home + "Gift");
            int? paid = Shown(Native + "/bg/reward") ? int.Parse(Get<UnityEngine.UI.Text>(Native + "/bg/reward/count").text.Substring(1)) : (int?)null;
            // Exactly one of the coin reward and the ad body is shown on any opening.
            Assert.NotEqual(paid.HasValue, Shown(Native + "/bg/adbody"));
            Do("click " + Native + "/bg/btn_close_small");
            return paid;
        }

        [Fact]
        public void NativeGiftPaysOnTheFirstAndThirdShowOneInFiveOtherwiseFromADailyBudget()
        {
            // This early in the run the gift pays nothing and does not count the show.
            Do("run 0.02");
            Assert.Null(Gift());
            Assert.Equal(0, Player.ShowNativeCount);
            Do("run 0.5");

            // A last date of yesterday starts a new day. The old count of 6 and budget of 0 give
            // way to a first show that pays 50 to 99 coins and sets the budget to 500 less that
            // payment.
            Player.NativeLastDate = DateTime.Now.AddDays(-1);
            Player.ShowNativeCount = 6;
            Player.LastNativeRewardCount = 0;
            var first = Gift();
            Assert.InRange(first.Value, 50, 99);
            Assert.Equal((1, 500 - first.Value), (Player.ShowNativeCount, Player.LastNativeRewardCount));

            Player.LastNativeRewardCount = 80;
            // A count of 2 makes this the third show, which pays the whole remaining budget of 80
            // and leaves 0.
            Player.ShowNativeCount = 2;
            Assert.Equal(80, Gift());
            Assert.Equal(0, Player.LastNativeRewardCount);
            // With the budget at 0, this show pays nothing even though the count was reset.
            Player.ShowNativeCount = 0;
            Assert.Null(Gift());

            Player.LastNativeRewardCount = 1000000;
            Player.ShowNativeCount = 3;
            UnityEngine.Random.InitState(3);
            // With an endless budget and seed 3, about one show in five pays, so 300 shows should
            // pay 40 to 80 times.
            var paid = Enumerable.Range(0, 300).Select(i => Gift()).Count(c => c.HasValue);
            Assert.InRange(paid, 40, 80);
            // Total coins are the budget spent in the loop plus the two earlier payments.
            Assert.Equal(1000000 - Player.LastNativeRewardCount + first.Value + 80, Player.totalCoins);
        }

        [Fact]
        public void OtherHomeButtonsOpenTheirLinksAndPanelsAndStartTheRace()
        {
            // Both buttons only log an OpenURL call. The links are matched by the end of the log
            // line.
            Do("click " + Home + "MoroGame", "click " + Home + "RateUs");
            Assert.Contains(Log, l => l.EndsWith("OpenURL http://www.games-portal.example/moregames/"));
            Assert.Contains(Log, l => l.EndsWith("OpenURL market://details?id=com.example.games.motor3d"));

            Do("click " + Home + "SelectRoad");
            Assert.False(Shown(Home));
            Assert.True(Shown("UI Root/SelectScene"));
            // Each picker hides the home page, so the game is started again to reach the next
            // button.
            Start();
            Do("click " + Home + "SelectMoto");
            Assert.False(Shown(Home));
            Assert.True(Shown("UI Root/SelectMoto"));
            Start();
            Do("click " + Home + "Play");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void BackKeyGoesToTheTopEntryAndTimeScaleFollowsTheTop()
        {
            var keys = BackKeyManager.Init;
            Do("run 0.5", "click " + Home + "Setting");
            // After Settings opens, the stack holds the home page entry at the bottom and the
            // Settings entry above it.
            Assert.Equal((2, "HomePageUI"), (keys.Stack.Count, keys.Stack[0].Key));
            Do("key Escape");
            Assert.False(Shown(Set));
            Assert.False(Shown("UI Root/Quit"));
            // A second entry under a key already on the stack is refused.
            Assert.Throws<Exception>(() => keys.ReceiveDelegateArgsFunc("HomePageUI", k => false));

            Do("click " + Home + "Gift");
            Assert.Equal(0f, Time.timeScale);
            var passed = 0;
            // A new top entry with a time scale of 0.5 sets the game time at once, over the 0 that
            // the gift set.
            var top = keys.ReceiveDelegateArgsFunc(null, k => ++passed > 0, false, 0.5f);
            Assert.Equal(0.5f, Time.timeScale);
            Do("key Escape");
            // The back key goes to the top entry, whose handler runs once. The gift panel is back
            // at -800 and time stays at 0.5.
            Assert.Equal((1, 0.5f, -800f), (passed, Time.timeScale, At(Native).transform.localPosition.x));
            Assert.False(Shown("UI Root/Quit"));
            keys.RescindDelegate(top);
            // Removing that entry leaves only the home page on the stack, and time returns to its
            // scale of 1.
            Assert.Equal(("HomePageUI", 1f), (keys.Stack.Single().Key, Time.timeScale));
        }

        [Fact]
        public void HomeMusicEffectsLogoAndIconRunAroundThePage()
        {
            var bgm = Get<BGM>("Main Camera/BGM");
            var effects = Get<EffectSound>("EffectSound");
            Assert.True(bgm.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(bgm.homePageClip, bgm.GetComponent<AudioSource>().clip);
            Common.icon = new Texture2D(1, 1);

            // The logo sprite alternates: logo2 at 0.55 s and logo1 one second later.
            Do("run 0.55");
            Assert.Equal("logo2", Get<UISprite>(Home + "Logo").spriteName);
            Do("run 1");
            Assert.Equal("logo1", Get<UISprite>(Home + "Logo").spriteName);
            Do("run 2.6");
            // By about 4 s exactly one effect source plays a clip from the effect list.
            Assert.Single(effects.source, s => s.isPlaying && effects.effectElement.Contains(s.clip));
            Assert.Null(Get<UITexture>(Home + "RecommandSmallBtn").mainTexture);
            // The small recommendation button stays empty until past 20 s, then shows the shared
            // icon.
            Do("run 16");
            Assert.Same(Common.icon, Get<UITexture>(Home + "RecommandSmallBtn").mainTexture);

            // The saved sound choice of "False" is read at the next start, so neither music nor
            // any effect plays.
            GameStatus.SetSoundStatus("False");
            Start();
            Do("run 4.1");
            Assert.False(Get<AudioSource>("Main Camera/BGM").isPlaying);
            Assert.DoesNotContain(Get<EffectSound>("EffectSound").source, s => s.isPlaying);
        }
    }
}
