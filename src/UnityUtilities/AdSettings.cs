using System;
using System.Collections.Generic;

namespace UnityUtilities
{
    public enum AdProviderName
    {
        Admob
    }

    public enum AdType
    {
        Banner,
        Fullscreen,
        Video
    }

    /// <summary>
    /// The ad providers AdManager may use, and how often the banner is requested again.
    /// </summary>
    [Serializable]
    public class AdSettings
    {
        public Dictionary<AdProviderName, AdProviderSettings> Providers = new Dictionary<AdProviderName, AdProviderSettings>();
        public string HomeAdUrl;
        public bool AutoRefreshBanner;
        public float AutoRefreshBannerInterval;

        public AdProviderSettings this[AdProviderName provider]
        {
            get
            {
                return Providers[provider];
            }
        }
    }

    /// <summary>
    /// One provider's unit ids and the ad types it serves.
    /// </summary>
    [Serializable]
    public class AdProviderSettings
    {
        public string BannerUnitId;
        public string FullscreenUnitId;
        public AdType[] AdTypes = new AdType[0];

        public bool SupportAdType(AdType type)
        {
            return Array.IndexOf(AdTypes, type) >= 0;
        }
    }
}
