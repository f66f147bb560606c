/*
 * Keeps a stack of back-key handlers, each with the time scale it wants, in a single instance kept
 * across scene loads. ReceiveDelegateArgsFunc pushes a handler under a unique key and applies its
 * time scale. RescindDelegate removes the most recent entry with that key and restores the time
 * scale of the new top entry. When Escape is released, Update first lets ADController handle a
 * visible full ad; otherwise it calls the handlers from the top down until one returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BackKeyManager : MonoBehaviour
{
    #region Field

    public delegate bool BackKeyPressed(string key);

    public bool BackKeyEnable = true;

    public static BackKeyManager Init;

    public List<BackKeyDelegate> Stack = new List<BackKeyDelegate>();

    private int identity;

    #endregion

    #region Unity method

    private void Awake()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }

    #endregion

    #region Public

    public string ReceiveDelegateArgsFunc(string key, BackKeyPressed func, bool ispop = false, float timeScale = 1)
    {
        if (string.IsNullOrEmpty(key))
        {
            // A missing key becomes "DefaultName" plus a counter, so the first two generated keys
            // are DefaultName0 and DefaultName1.
            key = "DefaultName" + identity;
            identity++;
        }

        if (GetDelegateFromKey(key) != null)
        {
            // A key already on the stack throws.
            throw new Exception();
        }

        Stack.Add(new BackKeyDelegate
        {
            Key = key,
            Func = func,
            IsPop = ispop,
            TimeScale = timeScale
        });

        Time.timeScale = timeScale;

        return key;
    }

    public void RescindDelegate(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        for (var i = Stack.Count - 1; i >= 0; i--)
        {
            if (Stack[i].Key == key)
            {
                Stack.RemoveAt(i);

                break;
            }
        }

        SetTimeScale();
    }


    /// <summary>
    /// Only the top entry is read, because the loop breaks after one pass; with an empty stack
    /// Time.timeScale is left unchanged.
    /// </summary>
    public void SetTimeScale()
    {
        for (int i = Stack.Count - 1; i >= 0; i--)
        {
            Time.timeScale = Stack[i].TimeScale;
            break;
        }
    }

    public BackKeyDelegate GetDelegateFromKey(string key)
    {
        for (var i = 0; i < Stack.Count; i++)
        {
            if (Stack[i].Key == key)
            {
                return Stack[i];
            }
        }

        return null;
    }


    private void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape) || !BackKeyEnable) return;

        if (ADController.Init.IsFullVisible)
        {
            ADController.Init.RefreshFullAd(10);

            return;
        }

        if (Stack.Count > 0)
        {
            for (var i = Stack.Count - 1; i >= 0; i--)
            {
                if (!Stack[i].Func(Stack[i].Key))
                {
                    break;
                }
            }
        }
    }

    #endregion

    public class BackKeyDelegate
    {
        public BackKeyPressed Func;

        public string Key;

        public bool IsPop;

        public float TimeScale;
    }
}
