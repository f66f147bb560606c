/*
 * Modal message box built on Unity UI. Init finds the content and button texts and stretches the
 * panel over its parent with neutral rotation and scale, so Init must run before the texts are
 * used. OnClick destroys the panel, running CallBack first on confirm. While enabled, the back key
 * acts as cancel and is registered with extra arguments.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour
{
    [HideInInspector]
    public Text Content;
    [HideInInspector]
    public Text ButtonText;
    public Action CallBack;

    private string key = null;

    private bool BackKeyPressed(string key)
    {
        OnClick(0);

        return false;
    }

    void OnEnable()
    {
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 0);
    }

    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }

    public void Init()
    {
        Content = transform.Find("bg/content").GetComponent<Text>();
        ButtonText = transform.Find("bg/btn_stop/Text").GetComponent<Text>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 0---取消	1---确认
    /// </summary>
    /// <param name="index"></param>
    public void OnClick(int index)
    {
        switch (index)
        {
            // Destroying the object triggers OnDisable, which unregisters this panel's back-key
            // handler.
            case 0:
                Destroy(gameObject);
                break;
            case 1:

                if (CallBack != null)
                {
                    CallBack();
                }
                Destroy(gameObject);
                break;
            case 2:
                // Index 2 only unregisters the fixed key name and leaves the panel open.
                BackKeyManager.Init.RescindDelegate("MessagePanel");
                break;
            default:
                break;
        }
    }
}
