/*
 * Help panel that, while active, takes the back key to close itself and clear Common.isSetting so
 * the home buttons respond again.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour
{
    private string key;

    void OnEnable()
    {
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed);
    }

    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }

    private bool BackKeyPressed(string key)
    {
        Common.isSetting = false;
        gameObject.SetActive(false);
        return false;
    }
}
