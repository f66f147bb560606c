using UnityEngine;

/// <summary>
/// 摩托车引擎
/// </summary>
public class MotoEngine : MonoBehaviour
{
    #region 音效
    /// <summary>
    /// 准备
    /// </summary>
    public AudioClip ready;

    /// <summary>
    /// 慢
    /// </summary>
    public AudioClip slow;

    /// <summary>
    /// 快
    /// </summary>
    public AudioClip fast1;

    /// <summary>
    /// 快
    /// </summary>
    public AudioClip fast2;

    /// <summary>
    /// 特快
    /// </summary>
    public AudioClip n2o;
    #endregion

    #region 状态
    /// <summary>
    /// 是否已经准备
    /// </summary>
    bool isReady;

    /// <summary>
    /// 慢
    /// </summary>
    bool isSlow;

    /// <summary>
    /// 快1
    /// </summary>
    bool isFast1;

    /// <summary>
    /// 快2
    /// </summary>
    bool isFast2;

    /// <summary>
    /// n2o
    /// </summary>
    bool isN2o;

    /// <summary>
    /// 是否进入过长按
    /// </summary>
    bool isLongThouch;
    #endregion

    /// <summary>
    /// 控制声音
    /// </summary>
    AudioSource as_Control;

    void Start()
    {
        isReady = false;
        isN2o = false;
        as_Control = GetComponent<AudioSource>();
    }


    void Update()
    {
        AudioControl();
    }
    /// <summary>
    /// 声音控制
    /// </summary>
    void AudioControl()
    {
        // With sound off, playback is stopped every frame, and the clip flags are cleared so the
        // current clip starts again when sound comes back.
        if (!Common.isSound)
        {
            if (as_Control.isPlaying)
            {
                as_Control.Stop();
            }
            isSlow = isFast1 = isFast2 = isN2o = false;

            return;
        }

        if (Common.isControl)
        {
            // Stopped while crashed, paused or over; the cleared flags restart the clip on resume.
            if (Common.isCrash || Common.isPause || Common.isGameOver)
            {
                as_Control.Stop();
                isSlow = isFast1 = isFast2 = isN2o = false;
                return;
            }

            //播放未加速缓速声音
            if (!Common.isN2o && !isSlow && !MotoControl.isAcceleration)
            {
                as_Control.clip = slow;
                as_Control.Play();
                isSlow = true;
                isFast1 = false;
                isFast2 = false;
                isN2o = false;
            }
            #region 加速变化声音
            else if (!Common.isN2o && !isFast1 && MotoControl.isAcceleration && MotoControl.gear > 1 && MotoControl.gear < 5)//一档快声音
            {
                as_Control.clip = fast1;
                as_Control.Play();
                isSlow = false;
                isFast1 = true;
                isFast2 = false;
                isN2o = false;
                isLongThouch = false;
            }
            else if (!Common.isN2o && !isFast2 && MotoControl.isAcceleration && MotoControl.gear == 5)//二档快声音
            {
                as_Control.clip = fast2;
                as_Control.Play();
                isSlow = false;
                isFast1 = false;
                isFast2 = true;
                isN2o = false;
            }
            else if (!isN2o && Common.isN2o)//n2o
            {
                as_Control.clip = n2o;
                as_Control.Play();
                isSlow = false;
                isFast1 = false;
                isFast2 = false;
                isN2o = true;
            }
            #endregion
            // When the fast1 clip is within 0.1 s of its end it is switched to fast2 once, so a
            // long press sounds continuous.
            if (isFast1 && !isLongThouch && Mathf.Abs(as_Control.time - as_Control.clip.length) < 0.1f)//一档快声音的加长声音
            {
                as_Control.clip = fast2;
                as_Control.Play();
                isLongThouch = true;
            }
        }
        else
        {
            //准备声音
            if (!isReady)
            {
                as_Control.clip = ready;
                as_Control.Play();
                isReady = true;
            }
        }
    }

}
