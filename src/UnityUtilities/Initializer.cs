/*
 * Boots the ad and analytics libraries once per app run. Awake keeps the first instance across
 * scene loads and destroys any later copy. Start, which runs after Awake, passes the two settings
 * objects to AdManager and AnalyticsManager.
 */
using UnityEngine;

namespace UnityUtilities
{
    /// <summary>
    /// Starts the ad and analytics managers with this object's settings and requests the first
    /// banner. AdManager is added to this object, so a single instance survives scene loads.
    /// </summary>
    public class Initializer : MonoBehaviour
    {
        /// <summary>
        /// By default, Admob serves banner and fullscreen ads, and the banner is refreshed on an
        /// interval of 60.
        /// </summary>
        public AdSettings AdSettings = new AdSettings
        {
            AutoRefreshBanner = true,
            AutoRefreshBannerInterval = 60f,
            Providers =
            {
                {
                    AdProviderName.Admob, new AdProviderSettings
                    {
                        BannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID",
                        FullscreenUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID",
                        AdTypes = new[] { AdType.Banner, AdType.Fullscreen }
                    }
                }
            }
        };

        public AnalyticsSettings AnalyticsSettings = new AnalyticsSettings
        {
            PerformanceReportingEnabled = true,
            UPID = "YOUR_UNITY_PROJECT_ID"
        };

        public static Initializer Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            AdManager.Initialize(AdSettings);
            AnalyticsManager.Initialize(AnalyticsSettings);
            // The first banner is requested only after both managers have been given their
            // settings.
            AdManager.Instance.RequestBanner(AdProviderName.Admob);
        }
    }
}
