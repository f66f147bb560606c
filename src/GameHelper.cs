/*
 * A lazily created singleton of stateless helpers for opening store, feedback and rating pages,
 * vibration, two-state button sprites, animator state checks, pause-proof waits, frame-time
 * capping, sprite creation, UI raycast hit tests and MD5 hashing. No state is kept between calls
 * apart from the singleton instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Security.Cryptography;

public class GameHelper
{
    #region singleton

    private static GameHelper init;

    private GameHelper() { }
    /// <summary>
    /// The instance is created on first access, and the private constructor keeps every caller on
    /// this one object.
    /// </summary>
    public static GameHelper Init
    {
        get
        {
            if (init == null)
            {
                init = new GameHelper();
            }
            return init;
        }
    }
    #endregion

    public void OpenMoregameURL()
    {
        Application.OpenURL("http://www.studio.example/moregames/?b=1642");
    }

    public void Feedback()
    {
        string subject = "Coin Mania: Farm Dozer Support";
        string description = string.Empty;
        UnityUtilities.PackageManager.ContactUs("support@studio.example", subject, description);
    }

    public void Review()
    {
        UnityUtilities.PackageManager.RateUs("YOUR_APP_STORE_ID");
    }

    public void Vibrate()
    {
        UnityUtilities.Android.AndroidCall.JavaCall("Vibrate", 100);
    }

    public SpriteState GetPressedSprite(Sprite sprite)
    {
        // Only pressedSprite is set and the other SpriteState slots stay null. The swap is visible
        // only when the button uses the SpriteSwap transition.
        return new SpriteState() { pressedSprite = sprite };
    }

    public void SetToggleButton(Button btn, Sprite nor, Sprite nor_on, Sprite prs, Sprite prs_on, bool isopen)
    {
        // isopen picks the nor/nor_on pair, otherwise prs/prs_on. The first sprite of each pair is
        // the resting image, and the second is shown while pressed.
        if (isopen)
        {
            btn.image.sprite = nor;
            btn.spriteState = GetPressedSprite(nor_on);
        }
        else
        {
            btn.image.sprite = prs;
            btn.spriteState = GetPressedSprite(prs_on);
        }
    }

    public bool IsValid(GameObject go)
    {
        // activeSelf ignores inactive parents, so an object under a disabled parent still counts
        // as valid.
        return go != null && go.activeSelf;
    }

    public Vector3 VectorMultiply(Vector3 orig, Vector3 factor)
    {
        return new Vector3(orig.x * factor.x, orig.y * factor.y, orig.z * factor.z);
    }

    public Vector2 ToVector2(Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    public Vector2 Clamp(Vector2 value1, Vector2 min, Vector2 max)
    {
        Vector2 vector;
        float xValue = value1.x;
        // The max is applied before the min, so when min exceeds max the result is min. For
        // example, (5, -3) with min (0, 0) and max (4, 4) gives (4, 0).
        xValue = (xValue > max.x) ? max.x : xValue;
        xValue = (xValue < min.x) ? min.x : xValue;
        float yValue = value1.y;
        yValue = (yValue > max.y) ? max.y : yValue;
        yValue = (yValue < min.y) ? min.y : yValue;
        vector.x = xValue;
        vector.y = yValue;
        return vector;
    }

    public bool IsLastFrame(string stateName, Animator am, int count = 1)
    {
        // Only layer 0 is read. The integer part of normalizedTime counts completed loops, so
        // count 1 means the state has played through once and count 2 means twice.
        AnimatorStateInfo info = am.GetCurrentAnimatorStateInfo(0);
        return info.IsName(stateName) && info.normalizedTime >= count;
    }

    public bool IsAnimatorClip(string stateName, Animator am)
    {
        AnimatorStateInfo info = am.GetCurrentAnimatorStateInfo(0);
        return info.IsName(stateName);
    }

    /// <summary>
    /// 一种等待方式
    /// </summary>
    public IEnumerator WaitForRealSeconds(float time)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the wait still ends while the game is
        // paused at scale 0; the loop checks again once per frame.
        float _start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < _start + time)
            yield return null;
    }

    public float UnscaleDeltaTime(float factor = 0.05f)
    {
        // This caps long frames: with the default 0.05, a 0.2 s hitch returns 0.05, which keeps
        // per-frame steps small after a stall.
        if (Time.unscaledDeltaTime > factor)
        {
            return factor;
        }
        return Time.unscaledDeltaTime;
    }

    public Sprite CreateSprite(Texture2D texture)
    {
        // The sprite covers the whole texture with a centred pivot. The Object overload requires a
        // Texture2D, because any other object becomes null and texture.width then throws.
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public Sprite CreateSprite(UnityEngine.Object obj)
    {
        return CreateSprite(obj as Texture2D);
    }

    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;
        // Only graphics under this canvas are tested, and its GameObject must carry a
        // GraphicRaycaster. Any hit at all returns true.
        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        uiRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public byte[] GetMD5(byte[] bytesToSave)
    {
        using (MD5 md5CSP = MD5.Create())
        {
            // Returns the 16-byte MD5 digest of the whole array.
            return md5CSP.ComputeHash(bytesToSave);
        }
    }
}
