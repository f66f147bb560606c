/*
 * Loads a native ad from the Audience Network library and fills a Unity UI panel with its title,
 * body, call-to-action text, cover and icon. LoadFbNative starts the loadNative coroutine, which
 * waits, picks the placement ID from RequestType, replaces any existing NativeAd, hooks its events
 * and calls LoadAd. The isEnable flag blocks further calls until that coroutine ends. On success
 * nativeAdDidLoad sets isLoaded, starts the image downloads and fills the text, and OnGUI keeps
 * copying the downloaded sprites into the images. Owners learn the outcome through the
 * NativeSuccessed and NativeFailed callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public enum NativeRequestType
{
    Home = 0,
    Finish = 1,
}

/// <summary>
/// Unity adds a RectTransform and a CanvasRenderer when this component is attached, if the object
/// lacks them.
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]
public class ADFbNative : MonoBehaviour
{
    private const string FbNativeID_Home = "YOUR_FB_NATIVE_HOME_PLACEMENT_ID";

    private const string FbNativeID_Finish = "YOUR_FB_NATIVE_FINISH_PLACEMENT_ID";

    private const string FbNativeID_Test = "YOUR_FB_NATIVE_TEST_PLACEMENT_ID";

    #region Param Define

    public NativeRequestType RequestType;

    public Action<string> NativeFailed;

    public Action NativeSuccessed;

    private NativeAd fb_NativeAd;

    /// <summary>
    /// Set once an ad has loaded, so the next LoadFbNative disposes that ad and waits 1.0s instead
    /// of 0.1s before requesting again.
    /// </summary>
    private bool isLoaded;

    /// <summary>
    /// Busy flag, true from a LoadFbNative call until loadNative finishes, so calls made in that
    /// span are ignored.
    /// </summary>
    private bool isEnable;
    #endregion

    private string Id;

    #region  GameObject

    [Header("Common:")] public Image adImage;

    public GameObject TargetGameObject;

    [Header("Text:")] public Text title;

    public Text socialContext;

    [Header("Images:")] public Image coverImage;

    public Image iconImage;

    [Header("Buttons:")] public Text callToAction;

    public Button callToActionButton;

    #endregion

    #region Start Unity callback methods

    // Use this for initialization

    private void Start()
    {
        LoadFbNative();
    }

    #endregion

    #region Download unity texture

    public void LoadFbNative()
    {
        if (isEnable)
        {
            return;
        }

        isEnable = true;
        // A reload waits 1.0s before creating the ad and 2.0s after, so further calls are ignored
        // for about 3s of real time; a first load blocks for 0.1s + 0.2s.
        if (isLoaded)
        {
            fb_NativeAd.Dispose();
            isLoaded = false;
            StartCoroutine(loadNative(1.0f));
        }
        else
        {
            StartCoroutine(loadNative(0.1f));
        }
    }

    private IEnumerator loadNative(float time)
    {
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(time));
        try
        {
            switch (RequestType)
            {
                case NativeRequestType.Home:
                {
                    Id = FbNativeID_Home;
                }
                    break;
                case NativeRequestType.Finish:
                {
                    Id = FbNativeID_Finish;
                }
                    break;
            }

            // The impression view is TargetGameObject when set, otherwise this object, and the
            // call-to-action button is registered as the clickable view.
            var _gameObject = TargetGameObject ?? gameObject;

            if (fb_NativeAd != null)
            {
                fb_NativeAd.Dispose();
            }

            fb_NativeAd = new NativeAd(Id);

            fb_NativeAd.RegisterGameObjectForImpression(_gameObject, new[] {callToActionButton});
            // Handlers are attached before LoadAd so the load outcome reaches nativeAdDidLoad or
            // nativeAdDidFailWithError.
            fb_NativeAd.NativeAdDidLoad += nativeAdDidLoad;
            fb_NativeAd.NativeAdDidFailWithError += nativeAdDidFailWithError;
            fb_NativeAd.NativeAdWillLogImpression += nativeAdWillLogImpression;
            fb_NativeAd.NativeAdDidClick += nativeAdDidClick;

            fb_NativeAd.LoadAd();
        }
        catch (Exception e)
        {
            OnLog("#### Native ad loading exception : " + e.Message);
            if (fb_NativeAd != null)
            {
                fb_NativeAd.Dispose();
            }
        }

        // This wait sits outside the try, so isEnable is cleared even when creating or loading the
        // ad threw.
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(time * 2));

        isEnable = false;
    }

    private void OnLog(string msg)
    {
    }

    private void nativeAdDidLoad()
    {
        OnLog("#### Native ad loaded.");
        OnLog("#### Loading images...");

        isLoaded = true;

        // The image downloads run as coroutines and finish later; OnGUI picks up the sprites once
        // they exist.
        StartCoroutine(fb_NativeAd.LoadIconImage(fb_NativeAd.IconImageURL));
        StartCoroutine(fb_NativeAd.LoadCoverImage(fb_NativeAd.CoverImageURL));

        OnLog("Images loaded.");

        if (title != null)
        {
            title.gameObject.SetActive(true);
            title.text = fb_NativeAd.Title;
        }

        if (socialContext != null)
        {
            socialContext.gameObject.SetActive(true);
            socialContext.text = fb_NativeAd.Body;
        }

        if (callToAction != null)
        {
            callToAction.gameObject.SetActive(true);
            callToAction.text = fb_NativeAd.CallToAction;
        }

        // Owners are told of success only after the text fields are filled.
        if (NativeSuccessed != null)
            NativeSuccessed();
    }

    private void nativeAdDidFailWithError(string error)
    {
        // NativeFailed runs before isLoaded is cleared and the ad is disposed.
        if (NativeFailed != null)
        {
            NativeFailed(error);
        }

        // Clearing isLoaded gives the next LoadFbNative the short wait of a first load.
        isLoaded = false;
        OnLog("#### Native ad failed to load with error: " + error);
        if (fb_NativeAd != null)
        {
            fb_NativeAd.Dispose();
        }

        OnLog("#### NativeAd was destroyed! because failed");
    }

    private void nativeAdWillLogImpression()
    {
        OnLog("#### Native ad logged impression.");
    }

    private void nativeAdDidClick()
    {
        OnLog("#### Native ad clicked.");
    }

    /// <summary>
    /// Runs on every GUI event while an ad object exists and reassigns the cover and icon sprites
    /// each time, so they appear as soon as their downloads finish.
    /// </summary>
    private void OnGUI()
    {
        if (fb_NativeAd != null)
        {
            if (coverImage != null)
            {
                if (!coverImage.gameObject.activeSelf)
                {
                    coverImage.gameObject.SetActive(true);
                }

                coverImage.sprite = fb_NativeAd.CoverImage;
            }

            if (iconImage != null)
            {
                if (!iconImage.gameObject.activeSelf)
                {
                    iconImage.gameObject.SetActive(true);
                }

                iconImage.sprite = fb_NativeAd.IconImage;
            }
        }
    }

    #endregion

    /// <summary>
    /// Releases the native ad together with this component.
    /// </summary>
    private void OnDestroy()
    {
        if (fb_NativeAd != null)
        {
            fb_NativeAd.Dispose();
        }

        OnLog("#### NativeAd was destroyed!");
    }
}
