/*
 * Pause panel: on enable it refreshes the full-screen ad and takes the back key, which resumes
 * play by clearing Common.isPause and hiding the panel.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{
    private string key;

    void OnEnable()
    {
        ADController.Init.RefreshFullAd(1);
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 0);
    }
    
    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }
    
    private bool BackKeyPressed(string key)
    {
        Common.isPause = false;
        gameObject.SetActive(false);
        return false;
    }
}
