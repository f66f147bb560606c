/*
 * Runs the ad, analytics and platform-helper layer in a game session with no Android device, using
 * the scripted commands passed to Do and the Log lines they leave behind. The ad tests show
 * several things: the banner loads and refreshes, the pause panel's interstitial takes the back
 * key while it is open, a provider can refuse an ad type, and a closed fullscreen can be requested
 * again from its own callback. The other tests check that analytics and crash reporting start once
 * and only under their settings. They also check that the Android helpers fall back to defaults or
 * logged errors, and that the badge timer validates its time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityUtilities;
using UnityUtilities.Android;
using Xunit;

namespace Tests
{
    /// <summary>Ads, analytics and the platform helpers with no Android device.</summary>
    public class PlatformTests : GameTest
    {
        /// <summary>
        /// Counts log lines whose text ends with "] " followed by the message, so the bracketed
        /// prefix before the message is ignored; each matching line counts once.
        /// </summary>
        int Count(string message) => Log.Count(l => l.EndsWith("] " + message));

        [Fact]
        public void BannerShowsAndRefreshesAndThePausePanelsInterstitialTakesTheBackKey()
        {
            // One second is enough for the initializer to add AdManager to its own object and show
            // the banner.
            Do("run 1");
            Assert.Same(AdManager.Instance, Initializer.Instance.GetComponent<AdManager>());
            Assert.True(AdManager.Instance.IsBannerVisible);
            // After sixty more seconds two banner loads have been logged, so the banner reloaded
            // once within that span.
            Do("run 60");
            Assert.Equal(2, Count("AdManager banner loaded."));

            // Pausing a race opens the pause panel, and the panel requests an interstitial.
            Do("click UI Root/HomePage/Play", "run 1", "click UI Root/PlayUI/PauseBtn");
            Assert.True(ADController.Init.IsFullVisible);
            // While the interstitial is open, the back key leaves the pause panel shown and the ad
            // visible; by then two fullscreen requests have been logged.
            Do("key Escape");
            Assert.Equal(2, Count("AdManager request fullscreen."));
            Assert.True(ADController.Init.IsFullVisible);
            Assert.True(Shown("UI Root/Pause"));

            // Once the ad is closed, the same key closes the pause panel and restores the time
            // scale to 1.
            Do("ad close");
            Assert.False(ADController.Init.IsFullVisible);
            Do("key Escape");
            Assert.False(Shown("UI Root/Pause"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void BannerFollowsTheVisibleWishAcrossALoad()
        {
            Do("run 1");
            var ads = AdManager.Instance;
            // Hiding before the first load completes must survive the load: the loaded banner
            // stays hidden until ShowBanner is called.
            ads.HideBanner();
            Do("run 60");
            Assert.Equal(2, Count("AdManager banner loaded."));
            Assert.False(ads.IsBannerVisible);
            ads.ShowBanner();
            Assert.True(ads.IsBannerVisible);
        }

        [Fact]
        public void RefusedProviderRequestsNothingAndThePausePanelKeepsTheBackKey()
        {
            Do("run 1");
            // Leaving only Banner among Admob's ad types makes the pause panel's fullscreen
            // request fail with one logged refusal and no interstitial.
            Initializer.Instance.AdSettings.Providers[AdProviderName.Admob].AdTypes = new[] { AdType.Banner };
            Do("click UI Root/HomePage/Play", "run 1", "click UI Root/PlayUI/PauseBtn");
            Assert.Equal(1, Count("AdManager doesn't support Admob fullscreen or AdSettings error."));
            Assert.False(ADController.Init.IsFullVisible);
            // With no ad open, the back key goes straight to the pause panel and closes it.
            Do("key Escape");
            Assert.False(Shown("UI Root/Pause"));

            // Clearing every provider makes the banner refresh fail too, so the loaded count stays
            // at the single load from startup.
            Initializer.Instance.AdSettings.Providers.Clear();
            Do("run 60");
            Assert.True(Count("AdManager doesn't support Admob banner or AdSettings error.") > 0);
            Assert.Equal(1, Count("AdManager banner loaded."));
        }

        [Fact]
        public void ClosedFullscreenIsGoneAndCanBeRequestedAgainFromItsCallback()
        {
            Do("run 1");
            var ads = AdManager.Instance;
            // A closed fullscreen is no longer ready, so ShowFullscreen shows nothing.
            ADController.Init.RefreshFullAd(1);
            Do("ad close");
            Assert.False(ads.IsReady(AdProviderName.Admob, AdType.Fullscreen));
            ads.ShowFullscreen();
            Assert.False(ads.IsFullVisible);

            // When the close callback requests a new fullscreen, the provider is ready again right
            // after the close, and ShowFullscreen makes it visible.
            ads.FullScreenClosed = provider => ads.RequestFullscreen(provider);
            ADController.Init.RefreshFullAd(1);
            Do("ad close");
            Assert.False(ads.IsFullVisible);
            Assert.True(ads.IsReady(AdProviderName.Admob, AdType.Fullscreen));
            ads.ShowFullscreen();
            Assert.True(ads.IsFullVisible);
        }

        [Fact]
        public void AnalyticsStartsOnceWithCrashReportingAndSendsCustomEvents()
        {
            Do("run 1");
            var analytics = AnalyticsManager.Instance;
            // A second Initialize keeps the existing instance and logs neither a second
            // initialization nor a second crash-reporting start.
            AnalyticsManager.Initialize(new AnalyticsSettings());
            Assert.Same(analytics, AnalyticsManager.Instance);
            Assert.Equal(1, Count("AnalyticsManager initialized."));
            // Crash reporting starts with the project id and version from the default settings.
            Assert.Equal(1, Count("CrashReporting.Init YOUR_UNITY_PROJECT_ID 1.0.0.0"));
            analytics.CustomEvent("crash", new Dictionary<string, object>());
            Assert.Equal(1, Count("Analytics.CustomEvent crash"));
        }

        [Fact]
        public void CrashReportingNeedsAProjectIdAndPerformanceReporting()
        {
            // An empty project id is enough to keep crash reporting from starting, though
            // analytics still initializes.
            Initializer.Instance.AnalyticsSettings.UPID = "";
            Do("run 1");
            Assert.Equal(1, Count("AnalyticsManager initialized."));
            Assert.DoesNotContain(Log, l => l.Contains("CrashReporting"));

            // The game restarts before the second setting is changed, so that setting is read by a
            // fresh initialization.
            Start();
            Initializer.Instance.AnalyticsSettings.PerformanceReportingEnabled = false;
            Do("run 1");
            Assert.Equal(1, Count("AnalyticsManager initialized."));
            Assert.DoesNotContain(Log, l => l.Contains("CrashReporting"));
        }

        [Fact]
        public void PlatformHelpersFallBackWithNoAndroidDevice()
        {
            Do("run 1");
            // With no device, the version name still resolves, while the version code is null and
            // country and language fall back to "unknown".
            Assert.Equal("1.0.0.0", Common.VersionName);
            Assert.Null(Common.VersionCode);
            Assert.Equal("unknown", Common.Country);
            Assert.Equal("unknown", Common.Language);

            // More games, feedback and review each end in one logged OpenURL; vibrate logs an
            // error instead.
            GameHelper.Init.OpenMoregameURL();
            GameHelper.Init.Feedback();
            GameHelper.Init.Review();
            GameHelper.Init.Vibrate();
            Assert.Equal(1, Count("OpenURL http://www.studio.example/moregames/?b=1642"));
            Assert.Equal(1, Count("OpenURL mailto:support@studio.example?subject=Coin Mania: Farm Dozer Support&body="));
            Assert.Equal(1, Count("OpenURL market://details?id=Unknown"));
            Assert.Equal(1, Count("Error: 获得不到Java对象"));

            // Only two of these Android calls log the missing-activity error, and SetUtmActivity
            // reports failure by returning false.
            AndroidBadge.StartService(60);
            AndroidBadge.ShowNumber(3);
            AndroidNativeToast.Show("hello");
            AndroidNativeNotification.SendNotification(1, 10, "title", "message", new Color32(255, 128, 0, 255));
            Assert.False(AndroidUTM.SetUtmActivity());
            Assert.Equal(2, Count("Error: Current activity not found."));
        }

        [Fact]
        public void AndroidBadgeRefusesATimeOutOfRange()
        {
            // Hours must be below 24 and minutes and seconds below 60; the hour check names its
            // parameter "hour".
            Assert.Equal("hour", Assert.Throws<ArgumentOutOfRangeException>(() => AndroidBadge.StartService(24, 0, 0)).ParamName);
            Assert.Throws<ArgumentOutOfRangeException>(() => AndroidBadge.StartService(0, 60, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => AndroidBadge.StartService(0, 0, 60));
            // The largest valid time passes validation and reaches the activity lookup, which logs
            // a single error.
            AndroidBadge.StartService(23, 59, 59);
            Assert.Equal(1, Count("Error: Current activity not found."));
        }
    }
}
