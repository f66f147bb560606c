/*
 * Slides a native-ad banner in and out and schedules reloads through the ADFbNative on the same
 * object. Start parks the banner off-screen at y -500 and hooks the success callback. Update
 * raises the banner to y -280 once an ad has loaded and Target is active, and parks it again when
 * Target is hidden. It reloads every 6s of unscaled time until a load succeeds, and every 40s
 * after that.
 */
using DG.Tweening;
using UnityEngine;

public class ADFbNativeBanner : MonoBehaviour
{
    public GameObject Target;

    private ADFbNative adFbNative;

    private Transform ad_bg;

    private float posY;

    private bool isscuessed;

    private float delayRequest;

    private float delayRefresh;

    private bool isUp = false;

    private bool isDown = false;

    private bool forceRequest;

    private void Start()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, -500, 0);
        isDown = true;
        isUp = false;

        adFbNative = GetComponent<ADFbNative>();

        adFbNative.NativeFailed = (error) => { };

        adFbNative.NativeSuccessed = () =>
        {
            isscuessed = true;
            delayRequest = 0;
            delayRefresh = 0;
        };
    }

    private void Update()
    {
        if (Target.activeSelf)
        {
            if (isscuessed)
            {
                if (!isUp)
                {
                    // SetUpdate(true) runs the tween on unscaled time, so the banner still moves
                    // while Time.timeScale is 0.
                    transform.DOLocalMoveY(-280, 0.4f).SetUpdate(true);

                    isUp = true;
                    isDown = false;
                }
            }
            else
            {
                if (forceRequest)
                {
                    adFbNative.LoadFbNative();
                    delayRequest = 0;
                    forceRequest = false;
                }
            }
        }
        else
        {
            if (!isDown)
            {
                isDown = true;
                isUp = false;

                // Hiding Target arms forceRequest, so when Target is active again and no load has
                // yet succeeded, a load starts at once.
                forceRequest = true;
                
                transform.localPosition = new Vector3(0, -500, 0);
            }
        }

        if (!isscuessed)
        {
            delayRequest += Time.unscaledDeltaTime;
            if (delayRequest > 6)
            {
                adFbNative.LoadFbNative();
                delayRequest = 0;
            }
        }
        else
        {
            delayRefresh += Time.unscaledDeltaTime;
            if (delayRefresh > 40)
            {
                adFbNative.LoadFbNative();
                delayRefresh = 0;
            }
        }
    }
}
