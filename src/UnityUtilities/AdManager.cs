/*
 * Loads and shows AdMob banner and interstitial ads from one component, which Initialize attaches
 * and Instance exposes. Each request method checks the provider against AdSettings, creates the
 * SDK ad object once and starts a load. The SDK callbacks then update the loading, loaded and
 * visibility flags and raise the public Action events. Banner visibility is kept twice: as the
 * wanted state (_bannerVisible) and the actual state (_bannerShown), so a show or hide asked for
 * before a load finishes is applied when it does. Update re-requests the AdMob banner after the
 * configured interval when auto refresh is on. ShowHomeAd builds a query string and a centred
 * frame from the screen size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityUtilities.Models;
using GoogleMobileAds.Api;

namespace UnityUtilities
{
    public class AdManager : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Raised from banner_AdLoaded; each event below is invoked only when it has subscribers.
        /// </summary>
        public Action<AdProviderName> BannerLoaded;
        /// <summary>
        /// The string is the message carried by the SDK's AdFailedToLoadEventArgs.
        /// </summary>
        public Action<AdProviderName, string> BannerFailed;

        public Action<AdProviderName> FullScreenLoaded;
        public Action<AdProviderName, string> FullScreenFailed;
        /// <summary>
        /// Raised after the closed interstitial has been destroyed, so a handler can request the
        /// next one at once.
        /// </summary>
        public Action<AdProviderName> FullScreenClosed;

        /// <summary>
        /// Static, so a second Initialize call returns early and keeps the first component and its
        /// settings.
        /// </summary>
        private static bool _initialized = false;
        private AdSettings _adSettings;

        private BannerView _currentBanner = null;
        /// <summary>
        /// Wanted banner visibility, set by ShowBanner and HideBanner even when no banner exists
        /// yet; banner_AdLoaded applies it to each newly loaded banner.
        /// </summary>
        private bool _bannerVisible = false;
        /// <summary>
        /// Actual visibility, true only after Show has been called on the banner object;
        /// IsBannerVisible reports this flag.
        /// </summary>
        private bool _bannerShown = false;
        /// <summary>
        /// Blocks duplicate banner requests and pauses the auto refresh in Update while a load is
        /// in flight.
        /// </summary>
        private bool _bannerLoading = false;
        private bool _bannerLoaded = false;
        /// <summary>
        /// realtimeSinceStartup at the last AdMob banner load; it starts at 0, so the first auto
        /// refresh waits for the interval measured from app start.
        /// </summary>
        private float _bannerLastRequestTime;

        private InterstitialAd _currentFullscreen = null;
        private bool _fullScreenLoaded = false;
        /// <summary>
        /// Set from the autoShow argument of each fullscreen request and read when the load
        /// completes.
        /// </summary>
        private bool _showFullscreenAfterLoaded = false;

        /// <summary>
        /// Makes InitVideo subscribe only on its first accepted call.
        /// </summary>
        private bool _videoInitialized = false;

        private AdManager() { }

        #endregion

        #region Properties

        public static AdManager Instance { get; private set; }

        /// <summary>
        /// Reports _bannerShown, not the wanted state, so a ShowBanner call made before any banner
        /// exists still reads false here.
        /// </summary>
        public bool IsBannerVisible
        {
            get
            {
                return _bannerShown;
            }
        }

        /// <summary>
        /// Set true by the SDK's opening callback and false by the closed callback.
        /// </summary>
        public bool IsFullVisible { get; private set; }

        #endregion

        #region API

        /// <summary>
        /// Call once at startup, before using Instance; every later call does nothing.
        /// </summary>
        public static void Initialize(AdSettings settings)
        {
            if (_initialized)
                return;

            // The component lives on the Initializer's GameObject, so its Update runs for as long
            // as that object does.
            Instance = Initializer.Instance.gameObject.AddComponent<AdManager>();
            Instance._adSettings = settings;
            // Banners default to visible, so the first banner that loads is shown unless
            // HideBanner is called first.
            Instance._bannerVisible = true;

            _initialized = true;

            Debugger.Debug("AdManager initialized.");
        }

        /// <summary>
        /// A leading '#' is stripped from the colour, and a null colour becomes "ffffff".
        /// </summary>
        public void ShowHomeAd(string backgroundColor = null, float bannerHeight = 0)
        {
            string color = backgroundColor != null ?
                backgroundColor[0] == '#' ? backgroundColor.Substring(1) : backgroundColor : "ffffff";

            UriBuilder builder = new UriBuilder(_adSettings.HomeAdUrl);
            string adString = string.Format("color={0}&name={1}", color, PackageManager.GetPackageName());
            // UriBuilder.Query keeps its leading '?' on get, so it is dropped before the query is set.
            builder.Query = string.IsNullOrEmpty(builder.Query) ? adString : string.Format("{0}&{1}", builder.Query.Substring(1), adString);

            // Height-to-width ratio of the screen area left after the banner; e.g. 1080x1920 with
            // bannerHeight 100 gives 1820 / 1080 ≈ 1.685.
            var screenRatio = (Screen.height - Mathf.Abs(bannerHeight)) * 1f / Screen.width;
            // When screenRatio.GreaterThan(1f) holds, the 602x957 portrait frame is used;
            // otherwise the frame is 957x602.
            var w = screenRatio.GreaterThan(1f) ? 602f : 957f;
            var h = screenRatio.GreaterThan(1f) ? 957f : 602f;
            var ratio = h / w;
            float justW = w, justH = h;
            float left = 0f, right = 0f, top = 0f, bottom = 0f;
            // If the screen is relatively taller than the frame, the frame is fitted to 90% of the
            // width. E.g. 1.685 > 957/602 ≈ 1.590 gives justW 972, justH ≈ 1545.2, left and right
            // 54, and top and bottom ≈ 137.4 before the banner shift.
            if (screenRatio > ratio)
            {
                justW = Screen.width * 0.9f;
                justH = justW * ratio;
                left = (Screen.width - justW) * 0.5f;
                right = (Screen.width - justW) * 0.5f;
                top = (Screen.height - Mathf.Abs(bannerHeight) - justH) * 0.5f;
                bottom = (Screen.height - Mathf.Abs(bannerHeight) - justH) * 0.5f;
                // The margins shift by bannerHeight, moving the frame up for a positive value; in
                // the example, top becomes ≈ 37.4 and bottom ≈ 237.4.
                top -= bannerHeight;
                bottom += bannerHeight;
            }
            else
            {
                // Otherwise the frame is fitted to 90% of the height left above the banner, and
                // its width is derived from the frame ratio.
                justH = (Screen.height - Mathf.Abs(bannerHeight)) * 0.9f;
                justW = justH * (1f / ratio);
                left = (Screen.width - justW) * 0.5f;
                right = (Screen.width - justW) * 0.5f;
                top = (Screen.height - Mathf.Abs(bannerHeight) - justH) * 0.5f;
                bottom = (Screen.height - Mathf.Abs(bannerHeight) - justH) * 0.5f;
                top -= bannerHeight;
                bottom += bannerHeight;
            }
            var rect = new Vector4(left, top, right, bottom);
        }

        /// <summary>
        /// Ignores the call while a banner load is in progress or when the settings don't list the
        /// provider as supporting banners.
        /// </summary>
        public void RequestBanner(AdProviderName provider)
        {
            if (_bannerLoading)
            {
                Debugger.Debug("AdManager request banner duplicated.");
                return;
            }

            if (!ValidateProvider(provider, AdType.Banner))
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
                return;
            }

            Debugger.Debug("AdManager request banner.");

            // Cleared by the load and fail callbacks, or at once when no case handles the provider.
            _bannerLoading = true;

            switch (provider)
            {
                case AdProviderName.Admob:
                    // The BannerView is created and subscribed only once and then reused for every
                    // reload, so its handlers are attached a single time.
                    if (_currentBanner == null)
                    {
                        _currentBanner = new BannerView(_adSettings[provider].BannerUnitId, AdSize.Banner, AdPosition.Bottom);
                        SubscribeEvents(_currentBanner);
                    }
                    AdRequest adRequest = new AdRequest.Builder().Build();
                    _currentBanner.LoadAd(adRequest);
                    // Update measures the auto refresh interval from this moment.
                    _bannerLastRequestTime = Time.realtimeSinceStartup;
                    break;
                default:
                    Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
                    _bannerLoading = false;
                    break;
            }
        }

        /// <summary>
        /// The wanted state is recorded even when no banner exists yet; banner_AdLoaded then shows
        /// the banner when it arrives.
        /// </summary>
        public void ShowBanner()
        {
            _bannerVisible = true;

            if (_currentBanner != null)
            {
                _currentBanner.Show();
                _bannerShown = true;

                Debugger.Debug("AdManager banner shown.");
            }
        }

        /// <summary>
        /// The banner is hidden only if it is currently shown.
        /// </summary>
        public void HideBanner()
        {
            _bannerVisible = false;

            if (_currentBanner != null && _bannerShown)
            {
                _currentBanner.Hide();
                _bannerShown = false;

                Debugger.Debug("AdManager banner hidden.");
            }
        }

        /// <summary>
        /// Forwards with a percentage of 100.
        /// </summary>
        public void RequestFullscreen(AdProviderName provider, bool autoShow)
        {
            RequestFullscreen(provider, 100, autoShow);
        }

        /// <summary>
        /// Each call clears the loaded flag, so ShowFullscreen does nothing until this new load
        /// completes.
        /// </summary>
        public void RequestFullscreen(AdProviderName provider, int percentage = 100, bool autoShow = false)
        {
            if (!ValidateProvider(provider, AdType.Fullscreen))
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} fullscreen or AdSettings error.", provider));
                return;
            }

            Debugger.Debug("AdManager request fullscreen.");

            _fullScreenLoaded = false;
            _showFullscreenAfterLoaded = autoShow;

            switch (provider)
            {
                case AdProviderName.Admob:
                    // The interstitial is recreated here after Fullscreen_AdClosed has destroyed
                    // and cleared the previous one.
                    if (_currentFullscreen == null)
                    {
                        _currentFullscreen = new InterstitialAd(_adSettings[provider].FullscreenUnitId);
                        SubscribeEvents(_currentFullscreen);
                    }
                    AdRequest adRequest = new AdRequest.Builder().Build();
                    _currentFullscreen.LoadAd(adRequest);
                    break;
                default:
                    Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
                    break;
            }
        }

        /// <summary>
        /// Does nothing until a load has completed; the loaded flag is cleared later by
        /// Fullscreen_AdClosed, not here.
        /// </summary>
        public void ShowFullscreen()
        {
            if (!_fullScreenLoaded)
                return;

            _currentFullscreen.Show();

            Debugger.Debug("AdManager fullscreen shown.");
        }

        public void InitVideo(AdProviderName provider)
        {
            if (!ValidateProvider(provider, AdType.Video))
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} video or AdSettings error.", provider));
                return;
            }

            Debugger.Debug("AdManager request video.");

            // Provider validation runs on every call, but subscription happens only the first
            // time.
            if (!_videoInitialized)
            {
                SubscribeEvents();
                _videoInitialized = true;
            }
        }

        public void ShowVideo(bool reward = false)
        {
        }

        public void PauseVideo()
        {
        }

        public void ResumeVideo()
        {
        }

        /// <summary>
        /// Only AdMob banners and fullscreen ads can report true; every other provider or ad type
        /// returns false.
        /// </summary>
        public bool IsReady(AdProviderName provider, AdType type)
        {
            switch (provider)
            {
                case AdProviderName.Admob:
                    switch (type)
                    {
                        case AdType.Banner:
                            // Set on each successful banner load and not reset by anything shown
                            // in this class, so it stays true after the first loaded banner.
                            return _bannerLoaded;
                        case AdType.Fullscreen:
                            return _fullScreenLoaded;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Called only when the BannerView is created, so each handler is attached once.
        /// </summary>
        private void SubscribeEvents(BannerView banner)
        {
            banner.OnAdLoaded += banner_AdLoaded;
            banner.OnAdFailedToLoad += banner_AdFailedToLoad;
        }

        /// <summary>
        /// Also destroys the banner, so the object must not be used again after this call.
        /// </summary>
        private void UnSubscribeEvents(BannerView banner)
        {
            banner.OnAdLoaded -= banner_AdLoaded;
            banner.OnAdFailedToLoad -= banner_AdFailedToLoad;
            banner.Destroy();
        }

        private void SubscribeEvents(InterstitialAd fullscreen)
        {
            fullscreen.OnAdLoaded += Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad += Fullscreen_AdFailedToLoad;
            fullscreen.OnAdClosed += Fullscreen_AdClosed;
            fullscreen.OnAdOpening += Fullscreen_AdOpened;
        }

        private void UnSubscribeEvents(InterstitialAd fullscreen)
        {
            fullscreen.OnAdLoaded -= Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad -= Fullscreen_AdFailedToLoad;
            fullscreen.OnAdClosed -= Fullscreen_AdClosed;
            fullscreen.OnAdOpening -= Fullscreen_AdOpened;
            fullscreen.Destroy();
        }

        private void SubscribeEvents()
        {
        }

        /// <summary>
        /// Clears the loading flag so that the next request, manual or from Update, can proceed.
        /// </summary>
        private void banner_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            _bannerLoading = false;

            if (BannerFailed != null)
                BannerFailed(AdProviderName.Admob, e.Message);

            Debugger.Debug("AdManager banner load failed.");
        }

        /// <summary>
        /// Applies the wanted visibility to the newly loaded banner before raising BannerLoaded.
        /// </summary>
        private void banner_AdLoaded(object sender, EventArgs e)
        {
            _bannerLoading = false;
            _bannerLoaded = true;

            if (_bannerVisible)
            {
                _currentBanner.Show();
                _bannerShown = true;
            }
            else
            {
                _currentBanner.Hide();
                _bannerShown = false;
            }

            if (BannerLoaded != null)
                BannerLoaded(AdProviderName.Admob);

            Debugger.Debug("AdManager banner loaded.");
        }

        private void Fullscreen_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            if (FullScreenFailed != null)
                FullScreenFailed(AdProviderName.Admob, e.Message);

            Debugger.Debug("AdManager fullscreen load failed.");
        }

        /// <summary>
        /// If the request asked for autoShow, the ad is shown as soon as it loads; the flag stays
        /// set until the next request.
        /// </summary>
        private void Fullscreen_AdLoaded(object sender, EventArgs e)
        {
            _fullScreenLoaded = true;

            if (_showFullscreenAfterLoaded)
            {
                _currentFullscreen.Show();
            }

            if (FullScreenLoaded != null)
                FullScreenLoaded(AdProviderName.Admob);

            Debugger.Debug("AdManager fullscreen loaded.");
        }

        private void Fullscreen_AdOpened(object sender, EventArgs e)
        {
            IsFullVisible = true;

            Debugger.Debug("AdManager fullscreen opened.");
        }

        /// <summary>
        /// Destroys and clears the interstitial, so the next RequestFullscreen creates a fresh
        /// object.
        /// </summary>
        private void Fullscreen_AdClosed(object sender, EventArgs e)
        {
            IsFullVisible = false;
            _fullScreenLoaded = false;
            _currentFullscreen.Destroy();
            _currentFullscreen = null;

            if (FullScreenClosed != null)
                FullScreenClosed(AdProviderName.Admob);

            Debugger.Debug("AdManager fullscreen closed.");
        }

        private void Video_AdPlayable(bool ready)
        {
            Debugger.Debug("AdManager video loaded.");
        }

        private void Video_AdStarted()
        {
            Debugger.Debug("AdManager video started.");
        }

        private void Video_AdLog(string message)
        {
            Debugger.Debug(message);
        }

        /// <summary>
        /// Only "click" is handled, matched without regard to case; a missing parameter key makes
        /// the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private void HomeAd_Action(string action, Dictionary<string, object> paramaters)
        {
            switch (action.ToLowerInvariant())
            {
                case "click":
                    string packageId = paramaters["packageId"].ToString();
                    string utmSource = paramaters["utmSource"].ToString();
                    string utmMedium = paramaters["utmMedium"].ToString();
                    string utmTerm = paramaters["utmTerm"].ToString();
                    string utmContent = paramaters["utmContent"].ToString();
                    string utmCampaign = paramaters["utmCampaign"].ToString();
                    string anid = paramaters["anid"].ToString();
                    // Inside the referrer value, '=' and '&' are written as %3D and %26, so the
                    // whole UTM set travels as the single referrer query parameter.
                    string url = "https://play.google.com/store/apps/details?id=" + packageId + "&referrer=utm_source%3D" + utmSource + "%26utm_medium%3D" + utmMedium + "%26utm_term%3D" + utmTerm + "%26utm_content%3D" + utmContent + "%26utm_campaign%3D" + utmCampaign + "%26anid%3D" + anid;
                    if (!string.IsNullOrEmpty(url))
                    {
                        Application.OpenURL(url);
                    }
                    break;
            }
        }

        private void HomeAd_Closed()
        {
        }

        /// <summary>
        /// The checks short-circuit, so missing settings or a missing provider map return false
        /// before the Providers lookup is reached.
        /// </summary>
        private bool ValidateProvider(AdProviderName provider, AdType type)
        {
            return _adSettings != null && _adSettings.Providers != null &&
                _adSettings.Providers.ContainsKey(provider) && _adSettings.Providers[provider].SupportAdType(type);
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Runs every frame; nothing happens before Initialize or while a banner load is pending.
        /// </summary>
        private void Update()
        {
            if (!_initialized || _bannerLoading)
                return;

            // realtimeSinceStartup is not affected by Time.timeScale, so pausing the game does not
            // stop the refresh timer.
            if (!(Time.realtimeSinceStartup - _bannerLastRequestTime).GreaterThanOrEquals(_adSettings.AutoRefreshBannerInterval))
                return;

            // Auto refresh always requests AdMob, whatever provider the banner was first requested
            // with.
            if (_adSettings.AutoRefreshBanner)
            {
                RequestBanner(AdProviderName.Admob);
            }
        }

        #endregion
    }
}
