/*
 * Drives the game through host commands to exercise the game-over panel: its coin count-up, the
 * level bar and its cap at level 20, saving on Menu, Replay or Escape, the rewarded bonus video
 * with its cooldown and daily limit, the clock that follows server time once synced, and the
 * native banner's slide. Runs end through Crash, and the live Player is compared with the stored
 * Saved to tell which actions have saved.
 */
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameOverTests : GameTest
    {
        const string Over = "UI Root/GameOver/";
        const string Dialog = "UI Root/Bouns/Dialog/";

        /// <summary>
        /// The live model the running game changes; comparing it with Saved shows whether an action
        /// has written the player yet.
        /// </summary>
        static PlayerModel Player => DataManger.GetInstance().GetPlayerInfo();

        static PlayerModel Saved => GameData.Load<PlayerModel>("Player");

        /// <summary>Plays from the home page (or in the race already loaded), steers into the road's
        /// edge and stops on the frame the game-over panel opens.</summary>
        void Crash(bool fromHome = true)
        {
            if (fromHome) Do("click UI Root/HomePage/Play");
            Do("run 3", "axis Horizontal 1");
            // Stepping single frames, at most 600, stops the test on the very frame the panel
            // opens, so its count-up can be watched from the start.
            for (var i = 0; i < 600 && !Shown("UI Root/GameOver"); i++) Engine.Step();
            Do("axis Horizontal 0");
            Assert.True(Shown("UI Root/GameOver"));
        }

        /// <summary>Sets the saved player and starts again on it.</summary>
        void StartWith(Action<PlayerModel> change)
        {
            // The change is made on the live model and saved under Player, and Start is called
            // afterwards so the game begins from that save.
            change(Player);
            GameData.Save("Player", Player);
            Start();
        }

        [Fact]
        public void GameOverCountsTheRunUpAndMenuOrReplaySaveIt()
        {
            Crash();
            // Read right after the crash: the panel counts up 10 per 0.02 s run and reaches this
            // total within 1 s.
            var coins = Player.coins;
            Do("run 0.02");
            Assert.Equal("+10", Text(Over + "Coins"));
            Do("run 0.02");
            Assert.Equal("+20", Text(Over + "Coins"));
            Do("run 1");
            Assert.Equal("+" + coins, Text(Over + "Coins"));
            Assert.Equal(((int)Player.score).ToString(), Text(Over + "Score"));
            Assert.Equal(Player.bestSocre.ToString(), Text(Over + "BestScore"));
            Assert.Equal("lv.1", Text(Over + "Lv"));
            // One run at level 1 earns 20 experience, so the bar shows 20 / lvUpExp(1), compared
            // to two decimals.
            Assert.Equal(20f / DataSupport.lvUpExp(1), Get<UIProgressBar>(Over + "ProgressBar").value, 2);
            Assert.True(Shown(Over + "NewRecord"));
            Assert.False(Shown(Over + "Title"));
            Assert.True(Shown(Over + "Menu") && Shown(Over + "Replay") && Shown(Over + "BounsBtn"));

            coins = Player.coins;
            // Replay saves before the new race loads: totalCoins gets this run's coins and
            // playerTotalExp the 20 earned.
            Do("click " + Over + "Replay");
            Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(coins, Saved.totalCoins);
            Assert.Equal(20, Saved.playerTotalExp);
            Do("run 1.5");
            Assert.Equal("", Text("UI Root/PlayUI/Score"));

            // A best score that no run reaches makes the panel show Title instead of NewRecord.
            Player.bestSocre = 100000;
            Crash(false);
            Do("run 1");
            Assert.True(Shown(Over + "Title"));
            Assert.False(Shown(Over + "NewRecord"));
            coins += Player.coins;
            // Escape saves as Menu does: the total coins are the sum of both runs and the
            // experience is 40 after two runs of 20.
            Do("key Escape");
            Assert.Equal("HomePage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(coins, Saved.totalCoins);
            Assert.Equal(40, Saved.playerTotalExp);
        }

        [Fact]
        public void LevelBarCarriesTheRestIntoTheNextLevelAndStopsAtTwenty()
        {
            // Starting 7 short of level 2 and earning 20 leaves 20 - 7 = 13 carried into level 2.
            StartWith(p => p.playerTotalExp = DataSupport.lvUpExp(1) - 7);
            Crash();
            Do("run 1");
            Assert.Equal("lv.2", Text(Over + "Lv"));
            Do("click " + Over + "Replay");
            Assert.Equal(2, Saved.playerLevel);
            Assert.Equal(13, Saved.playerTotalExp);

            // A bar filled by an earlier run: the level rises as the panel opens, with nothing carried past 20.
            Player.playerLevel = 19;
            Player.playerTotalExp = DataSupport.lvUpExp(19);
            Crash(false);
            Do("run 1");
            Assert.Equal("lv.20", Text(Over + "Lv"));
            Do("click " + Over + "Replay");
            Assert.Equal(20, Saved.playerLevel);
            Assert.Equal(0, Saved.playerTotalExp);

            // At level 20 a further run adds nothing: the bar reads full (1) and the saved
            // experience stays 0.
            Crash(false);
            Do("run 1");
            Assert.Equal("lv.20", Text(Over + "Lv"));
            Assert.Equal(1f, Get<UIProgressBar>(Over + "ProgressBar").value);
            Do("click " + Over + "Menu");
            Assert.Equal(20, Saved.playerLevel);
            Assert.Equal(0, Saved.playerTotalExp);
        }

        [Fact]
        public void BonusVideoPaysOnlyForACompletedViewOnceTheRewardIsReady()
        {
            Crash();
            // Before the cooldown ends the button opens no dialog, and 55 s more make the timer
            // read GET.
            Do("run 1", "click " + Over + "BounsBtn");
            Assert.False(Shown("UI Root/Bouns"));
            Do("run 55");
            Assert.Equal("GET", Text("UI Root/PlayUI/RewardTime"));
            Do("click " + Over + "BounsBtn");
            Assert.True(Shown("UI Root/Bouns"));
            Do("click " + Dialog + "Close");
            Assert.False(Shown("UI Root/Bouns"));

            Do("click " + Over + "BounsBtn");
            // The stub reports the next ad as skipped, so nothing is paid: the dialog stays open
            // and ShowAdCount is still 0.
            Vungle.SkipNextView();
            Do("click " + Dialog + "GetBouns");
            Assert.True(Shown("UI Root/Bouns"));
            Assert.Equal(0, Player.ShowAdCount);
            Do("key Escape");
            Assert.False(Shown("UI Root/Bouns"));
            Assert.True(Shown("UI Root/GameOver"));

            // A completed view closes the dialog, pays 300 coins, counts one view and restarts the
            // cooldown, which reads 00:59 half a second later with the button disabled.
            Do("click " + Over + "BounsBtn", "click " + Dialog + "GetBouns");
            Assert.False(Shown("UI Root/Bouns"));
            Assert.Equal("+300 Coins", Text("UI Root/Warning/Label"));
            Assert.Equal(1, Player.ShowAdCount);
            Assert.False(GameStatus.GetRewardStatus());
            Do("run 0.5");
            Assert.False(Get<UIButton>(Over + "BounsBtn").isEnabled);
            Assert.Equal("00:59", Text("UI Root/PlayUI/RewardTime"));

            var coins = Player.coins;
            Do("click " + Over + "Menu");
            Assert.Equal(coins + 300, Saved.totalCoins);
        }

        [Fact]
        public void BonusVideoIsOfferedTwiceADayAndAgainOnANewDay()
        {
            // With the reward made ready, only the daily count limits the video: one view already
            // today allows a second, after which the button stays hidden, also in the next race.
            GameStatus.SetRewardStatus("true");
            StartWith(p =>
            {
                p.ShowAdCount = 1;
                p.VungleLastDate = DateTime.Now;
            });
            Crash();
            Do("run 1", "click " + Over + "BounsBtn", "click " + Dialog + "GetBouns");
            Assert.Equal(2, Player.ShowAdCount);
            Assert.False(Shown(Over + "BounsBtn"));

            Do("click " + Over + "Replay");
            Crash(false);
            Do("run 1");
            Assert.False(Shown(Over + "BounsBtn"));

            // Moving the last view to yesterday resets the count to 0 at the next game over and
            // shows the button again.
            Player.VungleLastDate = DateTime.Now.AddDays(-1);
            Do("click " + Over + "Replay");
            Crash(false);
            Do("run 1");
            Assert.Equal(0, Player.ShowAdCount);
            Assert.True(Shown(Over + "BounsBtn"));
        }

        [Fact]
        public void CooldownCountsMinutesAndSecondsAlsoWhilePausedThenStaysReady()
        {
            Do("click UI Root/HomePage/Play", "run 10");
            // After 10 s of play the timer reads 00:49, and 20 s paused with timeScale 0 bring it
            // to 00:29, so it counts real time; 30 s more end it at GET.
            Assert.Equal("00:49", Text("UI Root/PlayUI/RewardTime"));
            Do("click UI Root/PlayUI/PauseBtn", "run 20");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("00:29", Text("UI Root/PlayUI/RewardTime"));
            Assert.False(GameStatus.GetRewardStatus());
            Do("run 30");
            Assert.Equal("GET", Text("UI Root/PlayUI/RewardTime"));
            Assert.True(GameStatus.GetRewardStatus());

            Start();
            Do("click UI Root/HomePage/Play", "run 1");
            Assert.Equal("GET", Text("UI Root/PlayUI/RewardTime"));

            GameStatus.SetRewardStatus("false");
            Start();
            Do("key Escape", "click UI Root/Quit/Exit");
            Assert.True(GameStatus.GetRewardStatus());
        }

        [Fact]
        public void NowRunsFromTheServerTimeOnlyWhenSynced()
        {
            StartWith(p =>
            {
                p.TimeZoneFixed = true;
                // A one-day offset only shows once time is synced; unsynced, Now follows the local
                // clock within 2 s, and today's two views stop the count from resetting.
                p.BaseUtcOffset = TimeSpan.FromDays(1).Ticks;
                p.ShowAdCount = 2;
                p.VungleLastDate = DateTime.Now;
            });
            Do("run 0.1");
            Assert.False(TimeManager.Init.Sync);
            Assert.InRange(TimeManager.Init.Now() - DateTime.Now, TimeSpan.FromSeconds(-2), TimeSpan.FromSeconds(2));
            Crash();
            Do("run 1");
            Assert.Equal(2, Player.ShowAdCount);

            // The time server's replacement, as .ci/run starts it (README, Start).
            var proxy = HttpClient.DefaultProxy;
            // The game's time request in the first 0.1 s goes through this local proxy, and the
            // previous proxy is restored in finally so later tests make no request through it.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:8089");
            try
            {
                Start();
                Do("run 0.1");
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
            }
            Assert.True(TimeManager.Init.Sync);
            // Once synced, Now is UTC plus the stored one-day offset, so the next game over sees a
            // new day and ShowAdCount drops to 0.
            Assert.InRange(TimeManager.Init.Now() - DateTime.UtcNow.AddDays(1), TimeSpan.FromSeconds(-2), TimeSpan.FromSeconds(2));
            Crash();
            Do("run 1");
            Assert.Equal(0, Player.ShowAdCount);
        }

        [Fact]
        public void NativeBannerSlidesUpWhenTheGameOverPanelShows()
        {
            Do("click UI Root/HomePage/Play", "run 2");
            // The banner waits at -500 during play and, within 1 s of the panel opening, stands at
            // -280, checked to one decimal.
            Assert.Equal(-500f, At("Canvas/NativeBanner").transform.localPosition.y);
            Crash(false);
            Do("run 1");
            Assert.Equal(-280f, At("Canvas/NativeBanner").transform.localPosition.y, 1);
        }
    }
}
