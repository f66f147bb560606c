// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), as UnityUtilities.AdManager uses it:
// banners and interstitials load at once and report loaded; a shown interstitial reports opening
// and stays open until the person closes it: InterstitialAd.CloseOpenAd(), the host's or a test's
// call, reports closed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        // No screen: showing, hiding and destroying the banner view change nothing visible.
        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        static InterstitialAd open;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show()
        {
            open = this;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            if (open == this) open = null;
        }

        /// <summary>The person closes the interstitial on screen, if one is open.</summary>
        public static void CloseOpenAd()
        {
            var ad = open;
            open = null;
            ad?.OnAdClosed?.Invoke(ad, EventArgs.Empty);
        }
    }
}
