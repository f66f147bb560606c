// Stand-in for Facebook Audience Network's native ad (AudienceNetwork), as ADFbNative uses it:
// LoadAd reports a loaded ad with a placeholder title, body and call to action, and its icon and
// cover images load as blank sprites.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public event Action NativeAdDidLoad;
        public event Action<string> NativeAdDidFailWithError;
        public event Action NativeAdWillLogImpression;
        public event Action NativeAdDidClick;

        public NativeAd(string placementId) { }

        public string Title { get; private set; }
        public string Body { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public string CoverImageURL { get; private set; }
        public Sprite IconImage { get; private set; }
        public Sprite CoverImage { get; private set; }

        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { }

        public void LoadAd()
        {
            Title = "Sponsored title";
            Body = "Sponsored text";
            CallToAction = "Install Now";
            IconImageURL = "ad-icon";
            CoverImageURL = "ad-cover";
            NativeAdDidLoad?.Invoke();
        }

        public IEnumerator LoadIconImage(string url)
        {
            IconImage = Blank(url, 128, 128);
            yield break;
        }

        public IEnumerator LoadCoverImage(string url)
        {
            CoverImage = Blank(url, 1200, 628);
            yield break;
        }

        public void Dispose() { }

        static Sprite Blank(string name, int width, int height) =>
            Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }
}
