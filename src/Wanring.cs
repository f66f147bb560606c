/*
 * Shows a pop-up text message. Either WarningMessage overload sets the text and position, snaps
 * scale and alpha to full, and starts a coroutine that grows the label for time seconds and then
 * fades it for another time seconds. isAnim blocks new messages until the coroutine clears it, so
 * a call made while a message is showing is dropped.
 */
using UnityEngine;
using System.Collections;

public class Wanring : MonoBehaviour
{
    public UILabel warnimgInfo;
    private bool isAnim;
    
    public void WarningMessage(string info, float time = 0.5f)
    {
        if (isAnim == false)
        {
            isAnim = true;
            warnimgInfo.transform.localPosition = Vector3.zero;
            warnimgInfo.text = info;
            TweenScale.Begin(gameObject, 0.0f, Vector3.one);
            TweenAlpha.Begin(gameObject, 0.0f, 1.0f);
            StartCoroutine(AnimationStart(time));
        }        
    }

    public void WarningMessage(string info, Vector3 postion, float time = 0.5f)
    {
        if (isAnim == false)
        {
            isAnim = true;
            warnimgInfo.transform.localPosition = postion;
            warnimgInfo.text = info;
            TweenScale.Begin(gameObject, 0.0f, Vector3.one);
            TweenAlpha.Begin(gameObject, 0.0f, 1.0f);
            StartCoroutine(AnimationStart(time));
        }
    }

    IEnumerator AnimationStart(float time)
    {
        // A message lasts twice the given time in total; with 1 second it grows to 1.2 scale, then
        // fades out over the next second.
        TweenScale.Begin(gameObject, time, new Vector3(1.2f, 1.2f, 1.2f));
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(gameObject, time, 0.0f);
        yield return new WaitForSeconds(time);
        warnimgInfo.text = string.Empty;
        isAnim = false;
    }
}
